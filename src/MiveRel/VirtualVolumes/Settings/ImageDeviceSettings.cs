namespace MiveRel.VirtualVolumes.Settings
{
	using MiveRel.VirtualVolumes.Server;
	using MiveRel.VirtualVolumes.Common.Component;

	/// <summary>
	/// Used to store information about virtual image device settings.
	/// </summary>
	public class ImageDeviceSettings : DeviceSettings
	{
		#region data
		protected StorageSpace _storageSpace;
		#endregion
		
		/// <summary>
		/// Parameterless object constructor.
		/// </summary>
		public ImageDeviceSettings() : base(EDeviceType.Image)
		{
		}
	}
}
