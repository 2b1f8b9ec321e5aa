namespace MiveRel.VirtualVolumes.Settings
{
	using MiveRel.VirtualVolumes.Capabilities;
	using MiveRel.DTO.VirtualVolume;
	using System;

	/// <summary>
	/// Used to create new instances of the appropriate DeviceSettings derived classes depending on profile's capabilities.
	/// </summary>
	internal static class DeviceSettingsFactory
	{
		/// <summary>
		/// Method is used to create a derived DeviceSettings object instance depending on profile.
		/// </summary>
		/// <param name="profile">The profile is used to determine actual creation strategy. Profile parameter is mandatory and cannot be null.</param>
		/// <returns>Method returns a new instance of appropriate DeviceSettings object.</returns>
		public static DeviceSettings CreateSettings(ICapabilityProfile profile)
		{
			// Only HA settings are loaded from the profile here. Image and LSFS settings return
			// with their defaults.
			var type = GetProfileDeviceType(profile);
			switch (type)
			{
				case EDeviceType.HA:
					var haDeviceSettings = new HADeviceSettings();
					haDeviceSettings.LoadFromProfile(profile);
					return haDeviceSettings;
				case EDeviceType.Image:
					return new ImageDeviceSettings();
				case EDeviceType.LSFS:
					return new LsfsDeviceSettings();
				default:
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// A sync replication capability of any value makes the device HA, and this takes
		/// precedence over space efficiency. Thin provisioning selects LSFS, and everything else
		/// becomes an image device. Unknown is never returned.
		/// </summary>
		private static EDeviceType GetProfileDeviceType(ICapabilityProfile profile)
		{
			EDeviceType eDeviceType = EDeviceType.Unknown;
			var syncReplication = profile.GetCapability(ECapabilityType.Replication) as CapabilitySyncReplication;
			if (syncReplication != null)
			{
				// This is HA Device
				eDeviceType = EDeviceType.HA;
			}
			else
			{
				CapabilitySpaceEfficiency spaceEfficiency = profile.GetCapability(ECapabilityType.SpaceEfficiency) as CapabilitySpaceEfficiency;
				if (spaceEfficiency != null && spaceEfficiency.SpaceEfficiency == CapabilityConstants.ESpaceEfficiency.ThinProvisioned)
				{
					// This is lsfs-device
					eDeviceType = EDeviceType.LSFS;
				}
				else
				{
					// This is virtual image device
					eDeviceType = EDeviceType.Image;
				}
			}
			return eDeviceType;
		}
	}
}
