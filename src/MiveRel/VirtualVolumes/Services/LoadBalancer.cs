namespace MiveRel.VirtualVolumes.Services
{
	/// <summary>
	/// Global load balancer.
	/// </summary>
	public class LoadBalancer
	{
	}
}
