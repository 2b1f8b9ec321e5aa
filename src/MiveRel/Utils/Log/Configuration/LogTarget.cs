namespace MiveRel.Utils.Log.Configuration
{
    /// <summary>
    /// Where log lines go.
    /// </summary>
    public enum LogTarget
    {
        File,
        Console
    }
}
