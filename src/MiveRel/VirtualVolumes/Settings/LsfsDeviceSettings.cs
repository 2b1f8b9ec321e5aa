/*
 * Settings for an LSFS device: cache levels plus deduplication and snapshot flags, which
 * LsfsCreator turns into file and device parameters.
 */
namespace MiveRel.VirtualVolumes.Settings
{
	using MiveRel.VirtualVolumes.Common.Component;
	using MiveRel.VirtualVolumes.Capabilities;
	using MiveRel.DTO.VirtualVolume;
	using System;

	/// <summary>
	/// Used to store information about LSFS device settings.
	/// </summary>
	public class LsfsDeviceSettings : DeviceSettings
	{
		/// <summary>
		/// Parameterless object constructor.
		/// </summary>
		public LsfsDeviceSettings() : base(EDeviceType.LSFS)
		{
		}

		#region props objects
		public bool DeduplicationEnabled { get; set; }
		public bool SnapshotsEnabled { get; set; }
		#endregion

		#region methods objects
		/// <summary>
		/// Both flags start false. A missing or differently typed capability leaves a flag as it
		/// was.
		/// </summary>
		public void LoadFromProfile(ICapabilityProfile profile)
		{
			if (profile == null)
			{
				throw new ArgumentNullException("profile", "Parameter is mandatory and cannot be null or empty");
			}

			_cacheSettings.LoadFromProfile(profile);

			var deduplication = profile.GetCapability(ECapabilityType.Deduplication) as CapabilityDeduplication;
			if (deduplication != null)
			{
				DeduplicationEnabled = deduplication.IsDeduplicationEnabled;
			}

			var snapshots = profile.GetCapability(ECapabilityType.Snapshots) as CapabilitySnapshots;
			if (snapshots != null)
			{
				// SnapshotsSupported is taken as enabled, which LsfsCreator then sends as
				// SnapshotsDisabled "no".
				SnapshotsEnabled = snapshots.SnapshotsSupported;
			}
		}
		#endregion

	}
}
