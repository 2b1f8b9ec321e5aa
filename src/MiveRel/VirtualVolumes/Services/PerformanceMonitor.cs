namespace MiveRel.VirtualVolumes.Services
{
	/// <summary>
	/// Global provider monitor.
	/// </summary>
	public class PerformanceMonitor
	{
	}
}
