using System;
using System.Runtime.InteropServices;
using MiveRel.DTO.VirtualVolume;
using MiveRel.Utils.Log;
using MiveRel.VirtualVolumes.Common.Exceptions;
using MiveRel.VirtualVolumes.Server;
using MiveRel.VirtualVolumes.Utils;
using MiveRelXLib;

namespace MiveRel.VirtualVolumes.Common.Component
{
    /// <summary>
    /// This class derived from COM class MiveRelX used to wrap MiveRelX public methods.
    /// </summary>
    public class MiveRelXComponent : MiveRelXLib.MiveRelX, IMiveRelXComponent, IMiveRelX
    {
        #region Constructors

        /// <summary>
        /// Default constructor. Initialize new COM interface.
        /// </summary>
        public MiveRelXComponent()
        {
            // The engine is created through the library's coclass MiveRelX; this fails at construction
            // if it cannot be created.
            _miveRelX = new MiveRelXLib.MiveRelX();

            // The log lives in a Log folder under the application base directory and is opened
            // fresh (append false) at debug level.
            var path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", "MiveRel.VirtualVolume.log");
            _logger.Info(string.Format("Opening MiveRelX log: {0}", path));
            // Failure to open the engine log is only logged so that the component still starts.
            try
            {
                _miveRelX.LogEnableEx(path, false, SW_LOG_LEVEL.SW_LOG_LEVEL_DEBUG);
            }
            catch (Exception e)
            {
                _logger.Info(string.Format("Error enabling MiveRelX log: {0}", e.Message));
            }

            byte majorVersion, minorVersion, releaseNumber;
            int buildNumber;
            ulong version;
            // Version queries are not guarded, so a COM error here fails the constructor.
            _miveRelX.GetVersion(out majorVersion, out minorVersion, out releaseNumber, out buildNumber);
            _miveRelX.GetVersionEx(out version);

            _logger.Info(string.Format("Using MiveRelX Version: {0} (major: {1}, minor: {2}, release: {3}, build: {4})",
                version, majorVersion, minorVersion, releaseNumber, buildNumber));
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Creates and returns new object of class realizing IParameters interface
        /// </summary>
        /// <returns></returns>
        public MiveRelXLib.Parameters CreateNewParameters()
        {
            // Each call creates a new parameters object through the library's coclass; nothing is cached.
            return new MiveRelXLib.Parameters();
        }


		/// <summary>
		/// Calls below forward straight to the wrapped COM instance, not to the inherited base.
		/// </summary>
		public IMiveRelServer CreateServer(string ip, int port)
		{
			_logger.Debug(string.Format("MiveRelXComponent.CreateServer ip:{0} port: {1}", ip, port));
			return _miveRelX.CreateServer(ip, port);
		}

		public void LogEnable(string logPath, bool append)
		{
			_miveRelX.LogEnable(logPath, append);
		}

		public void LogEnableEx(string logPath, bool append, SW_LOG_LEVEL logLevel)
		{
			_miveRelX.LogEnableEx(logPath, append, logLevel);
		}

		public void GetVersion(out byte majorVersion, out byte minorVersion, out byte releaseNumber, out int buildNumber)
		{
			_miveRelX.GetVersion(out majorVersion, out minorVersion, out releaseNumber, out buildNumber);
		}

		public void GetVersionEx(out ulong version)
		{
			_miveRelX.GetVersionEx(out version);
		}


		#endregion

		#region Private members

		private readonly MiveRelXLib.MiveRelX _miveRelX = null;

        /// <summary>
        /// Read on every use from the shared component logger.
        /// </summary>
        private ILogger _logger
        {
            get { return VirtualVolumesComponent.Logger; }
        }

        #endregion
    }
}
