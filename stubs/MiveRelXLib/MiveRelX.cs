// Stand-in for the storage server's COM library MiveRelXLib (not to be had here): the library object
// MiveRelX. It hands out the simulated storage server of an address (MiveRelServerClass) and writes
// the log of the calls made to the servers. As with the type library's coclass, `new MiveRelX()`
// makes a MiveRelXClass (CLSID 2DE41C61-CD75-43A7-9B87-AD38E3E46FEF).
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace MiveRelXLib
{
    public enum SW_LOG_LEVEL
    {
        SW_LOG_LEVEL_DEBUG
    }

    public interface IMiveRelX
    {
        IMiveRelServer CreateServer(string ip, int port);

        void LogEnable(string logPath, bool append);

        void LogEnableEx(string logPath, bool append, SW_LOG_LEVEL logLevel);

        void GetVersion(out byte majorVersion, out byte minorVersion, out byte releaseNumber, out int buildNumber);

        void GetVersionEx(out ulong version);
    }

    [ComImport, Guid("0A20D569-BC54-45FA-9C26-961934D21D0B"), CoClass(typeof(MiveRelXClass))]
    public interface MiveRelX : IMiveRelX
    {
    }

    [Guid("2DE41C61-CD75-43A7-9B87-AD38E3E46FEF")]
    public class MiveRelXClass : MiveRelX
    {
        private const byte MajorVersion = 1;
        private const byte MinorVersion = 0;
        private const byte ReleaseNumber = 0;
        private const int BuildNumber = 1;

        private static readonly object LogSync = new object();
        private static string _logPath;

        /// <summary>
        /// The server of one address is the same object for the whole process.
        /// </summary>
        public IMiveRelServer CreateServer(string ip, int port)
        {
            return MiveRelServerClass.Get(ip, port);
        }

        public void LogEnable(string logPath, bool append)
        {
            LogEnableEx(logPath, append, SW_LOG_LEVEL.SW_LOG_LEVEL_DEBUG);
        }

        /// <summary>
        /// The log file (and its folder) is made at once, emptied unless append, so a path that
        /// cannot be written fails here. Every line is a debug line, the only level there is.
        /// </summary>
        public void LogEnableEx(string logPath, bool append, SW_LOG_LEVEL logLevel)
        {
            lock (LogSync)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(logPath));
                using (new StreamWriter(logPath, append))
                {
                }
                _logPath = logPath;
            }
        }

        public void GetVersion(out byte majorVersion, out byte minorVersion, out byte releaseNumber, out int buildNumber)
        {
            majorVersion = MajorVersion;
            minorVersion = MinorVersion;
            releaseNumber = ReleaseNumber;
            buildNumber = BuildNumber;
        }

        /// <summary>
        /// The four parts packed 16 bits each, major first.
        /// </summary>
        public void GetVersionEx(out ulong version)
        {
            version = ((ulong)MajorVersion << 48) | ((ulong)MinorVersion << 32) | ((ulong)ReleaseNumber << 16) | (ulong)BuildNumber;
        }

        internal static void Log(string format, params object[] args)
        {
            lock (LogSync)
            {
                if (_logPath != null)
                {
                    File.AppendAllText(_logPath, DateTime.Now.ToString("s") + " " + string.Format(format, args) + Environment.NewLine);
                }
            }
        }
    }
}
