/*
 * Defines a single parameterless operation that yields a LogConfiguration instance.
 */
namespace MiveRel.Utils.Log.Configuration
{
    public interface ILogConfigurationLoader
    {
        LogConfiguration Load();
    }
}
