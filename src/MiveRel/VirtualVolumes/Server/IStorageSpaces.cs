namespace MiveRel.VirtualVolumes.Server
{
	/// <summary>
	/// Items are enumerated as object and must be cast.
	/// </summary>
	public interface IStorageSpaces : System.Collections.IEnumerable
	{
		int Count { get; }
	}
}
