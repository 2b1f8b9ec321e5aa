using System.ServiceProcess;
using MiveRel.Utils.Log;

namespace MiveRel.ClusterService
{
	/// <summary>
	/// Represents the specific 'windows' service.
	/// </summary>
	class WindowsServiceEntity : ServiceBase
	{
		private SwClusterService _clusterServiceInstance;

		private const string ServiceEntityName = @"MiveRelClusterService";

		/// <summary>
		/// Initializes a new instance of the <see cref="WindowsServiceEntity"/> class.
		/// </summary>
		public WindowsServiceEntity()
		{
			ServiceName = ServiceEntityName;
			CanStop = true;
			// Pause and continue are advertised, but no handlers are overridden, so they do
			// nothing to the cluster service.
			CanPauseAndContinue = true;
			AutoLog = true;
		}

		protected override void OnStart(string[] args)
		{
			LogManager.GetLogger().Info(@"Dispatching system service OnStart() event...");
			// No additional start time is requested: mono-service, which runs the service here, has
			// no start timeout, and its RequestAdditionalTime throws NotImplementedException.

			_clusterServiceInstance = SwClusterService.Instance;
			_clusterServiceInstance.Initialize();

			// Indicate successful completion of start procedure
			ExitCode = 0;
		}

		protected override void OnStop()
		{
			LogManager.GetLogger().Info(@"Dispatching system service OnStop() event...");

			// Assumes OnStart ran; if the instance is still null, stopping throws.
			_clusterServiceInstance.Dispose();

			// Indicate successful completion of stop procedure
			ExitCode = 0;
		}
	}
}
