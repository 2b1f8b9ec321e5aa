/*
 * Cache modes; Disabled is another name for None, both zero.
 */
namespace MiveRel.VirtualVolumes.Capabilities
{
    public enum ECacheMode
    {
        None = 0,
        Disabled = None,
        WriteThrough = 1,
        WriteBack = 2
    }
}
