namespace MiveRel.Utils.Log.Configuration
{
    /// <summary>
    /// The settings a logger is initialized with.
    /// </summary>
    public class LogConfiguration
    {
        public LogTarget Target { get; set; }

        public LogLevel Level { get; set; }
    }
}
