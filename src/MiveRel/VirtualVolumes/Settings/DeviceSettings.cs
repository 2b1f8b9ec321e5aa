/*
 * Abstract base for the per-type volume settings, holding what device creators read: size, name,
 * read-only flag, storage space and cache settings.
 */
namespace MiveRel.VirtualVolumes.Settings
{
	using MiveRel.VirtualVolumes.Common.Component;
	using MiveRel.VirtualVolumes.Server;

	/// <summary>
	/// Used to store information about certain volume's settings.
	/// </summary>
	public abstract class DeviceSettings
	{
		#region data
		protected CacheSettings _cacheSettings;
		protected EDeviceType _deviceType;
		protected long _volumeSize;
		protected bool _readOnly;
		protected IStorageSpace _space;
		protected string _volumeName;
		#endregion

		/// <summary>
		/// The device type is fixed here and has no setter. The cache settings object is created
		/// here, so Cache returns an object even before any profile is loaded.
		/// </summary>
		protected DeviceSettings(EDeviceType deviceType, string volumeName = "")
		{
			_deviceType = deviceType;
			_cacheSettings = new CacheSettings();
			_volumeName = volumeName;
		}

		#region props objects
		public CacheSettings Cache => _cacheSettings;
		public EDeviceType DeviceType => _deviceType;
		public bool ReadOnly { get { return _readOnly; } set { _readOnly = value; } }
		public long VolumeSize { get { return _volumeSize; } set { _volumeSize = value; } }
		public string VolumeName { get { return _volumeName; } set { _volumeName = value; } }
		public IStorageSpace Space { get { return _space; } set { _space = value; } }
		#endregion
	}
}
