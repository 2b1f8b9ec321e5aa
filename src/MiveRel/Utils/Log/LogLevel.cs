namespace MiveRel.Utils.Log
{
    /// <summary>
    /// Severity of a log line; a logger writes the lines at or above its level.
    /// </summary>
    public enum LogLevel
    {
        Debug,
        Info,
        Warning,
        Error
    }
}
