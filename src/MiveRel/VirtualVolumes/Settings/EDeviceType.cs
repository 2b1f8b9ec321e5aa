namespace MiveRel.VirtualVolumes.Settings
{
	/// <summary>
	/// Kind of device a volume is built on; Unknown is 0, so a default value means none was chosen.
	/// </summary>
	public enum EDeviceType
	{
		Unknown = 0,
		HA,
		Image,
		LSFS
	}
}
