namespace MiveRel.VirtualVolumes.DeviceCreation
{
	using System;
	using System.IO;
	using System.Linq;
	using MiveRel.VirtualVolumes.Capabilities;
	using MiveRel.VirtualVolumes.Server;
	using MiveRel.VirtualVolumes.Settings;

	/// <summary>
	/// Creates the devices of a new volume on the storage nodes the provider supplies.
	/// </summary>
	internal abstract class DeviceCreationStrategy
	{
		public abstract ScsiDevices Create(DeviceSettings deviceSettings, ICapabilityProfile profile,
			IStorageNodesProvider storageNodesProvider);

		/// <summary>
		/// The volume name with characters a file name cannot hold replaced by '_', plus a unique
		/// suffix, so two volumes of the same name get different files.
		/// </summary>
		protected static string GenDeviceFileName(DeviceSettings deviceSettings)
		{
			var invalidChars = Path.GetInvalidFileNameChars();
			var baseName = new string((deviceSettings.VolumeName ?? string.Empty)
				.Select(c => (invalidChars.Contains(c) || char.IsWhiteSpace(c)) ? '_' : c).ToArray());

			return string.Format("{0}_{1}", baseName, Guid.NewGuid().ToString("N"));
		}
	}

	/// <summary>
	/// Selects the creation strategy for a device type.
	/// </summary>
	internal static class DeviceCreatorFactory
	{
		public static DeviceCreationStrategy GetCreator(EDeviceType deviceType)
		{
			switch (deviceType)
			{
				case EDeviceType.HA:
					return new HACreator();
				case EDeviceType.Image:
					return new ImageCreator();
				case EDeviceType.LSFS:
					return new LsfsCreator();
				default:
					throw new NotSupportedException(string.Format("Device type {0} not supported", deviceType));
			}
		}
	}
}
