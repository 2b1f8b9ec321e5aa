/*
 * Creates a single-node LSFS device: a file is made on the node's first storage space, then an
 * LSFS device is created over it. One parameter set serves both calls. The device therefore
 * receives the file's size and flags plus the cache, snapshot and sector settings appended after
 * the file is made.
 */
namespace MiveRel.VirtualVolumes.DeviceCreation
{
	using MiveRel.VirtualVolumes.Common.Component;
	using MiveRel.VirtualVolumes.Common.Exceptions;
	using MiveRel.VirtualVolumes.Server;
	using MiveRel.VirtualVolumes.Settings;
	using MiveRelXLib;
	using MiveRel.VirtualVolumes.Capabilities;

	internal class LsfsCreator : DeviceCreationStrategy
	{
		private const string DefPhysicalSectorSize = "4096";
		private const string DefSectorSize = "512";

		public override ScsiDevices Create(DeviceSettings deviceSettings, ICapabilityProfile profile, 
			IStorageNodesProvider storageNodesProvider)
		{
			IStorageNodeProfile nodeProfile = storageNodesProvider.RequestStorageNode(profile);
			var node = nodeProfile.StorageNode as StorageNode;
			if (node == null)
			{
				throw new VirtualVolumeException("Incompatible storage node passed.");
			}

			// The node is requested before the settings type is checked, so wrong settings are
			// reported only after the provider has been asked.
			var lsfsDeviceSettings = deviceSettings as LsfsDeviceSettings;
			if (lsfsDeviceSettings == null)
			{
				throw new VirtualVolumeException("Incompatible device settings object passed.");
			}

			var component = MiveRelControllerManager.Instance.GetController();

			var fileImageParameters = component.CreateNewParameters();

			fileImageParameters.AppendParam("Size", deviceSettings.VolumeSize.ToString());
			fileImageParameters.AppendParam("DefferedCreation", "no");
			fileImageParameters.AppendParam("BlockSize", "0");
			// One flag drives both Compressed and DeduplicationEnabled.
			var deduplicationValue = (lsfsDeviceSettings.DeduplicationEnabled) ? "yes" : "no";
			fileImageParameters.AppendParam("Compressed", deduplicationValue);
			fileImageParameters.AppendParam("DeduplicationEnabled", deduplicationValue);

			var fileName = GenDeviceFileName(deviceSettings);

			node.CreateFile((nodeProfile.StorageSpaces as StorageSpaces)?[0].Path, fileName,
				MIVEREL_FILE_TYPE.MIVEREL_DD_FILE, fileImageParameters);

			// WriteBack maps to "wb", WriteThrough to "wt" and any other L1 mode to "none". The L1
			// size is sent whatever the mode is.
			var cacheType = "none";
			if (lsfsDeviceSettings.Cache.L1Type == ECacheMode.WriteBack)
			{
				cacheType = "wb";
			}
			else if (lsfsDeviceSettings.Cache.L1Type == ECacheMode.WriteThrough)
			{
				cacheType = "wt";
			}
			fileImageParameters.AppendParam("CacheSizeMB", lsfsDeviceSettings.Cache.L1Size.ToString());
			fileImageParameters.AppendParam("CacheMode", cacheType);
			// The parameter is a disabled flag, so enabled snapshots give "no" and disabled ones
			// give "yes".
			var snapshotsVal = "yes";
			if (lsfsDeviceSettings.SnapshotsEnabled)
			{
				snapshotsVal = "no";
			}
			fileImageParameters.AppendParam("SnapshotsDisabled", snapshotsVal);

			fileImageParameters.AppendParam("AsyncAdd", "no");
			fileImageParameters.AppendParam("AutoDefrag", "yes");
			fileImageParameters.AppendParam("SupportDeletion", "yes");
			// The sector sizes are fixed at 4096 bytes physical and 512 bytes logical, not taken
			// from the settings.
			fileImageParameters.AppendParam("PhysicalSectorSize", DefPhysicalSectorSize);
			fileImageParameters.AppendParam("LogicalSectorSize", DefSectorSize);

			var scsiDevice = node.CreateDevice((nodeProfile.StorageSpaces as StorageSpaces)?[0].Path, fileName,
				MIVEREL_DEVICE_TYPE.MIVEREL_DD_LSFS_DEVICE, fileImageParameters);

			return new ScsiDevices() { scsiDevice };
		}
	}
}
