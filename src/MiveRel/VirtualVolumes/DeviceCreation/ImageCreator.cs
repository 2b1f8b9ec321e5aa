/*
 * Creates a single-node image device. It requests one storage node and makes an image file of the
 * volume size on that node's first storage space. It then builds a device over that file with
 * write-back caching and binds it to the node's VirtualVolumes target. The file has to exist
 * before CreateDevice opens the same path and name.
 */
namespace MiveRel.VirtualVolumes.DeviceCreation
{
	using MiveRel.VirtualVolumes.Common;
	using MiveRel.VirtualVolumes.Common.Component;
	using MiveRel.VirtualVolumes.Common.Exceptions;
	using MiveRel.VirtualVolumes.Server;
	using MiveRel.VirtualVolumes.Settings;
	using MiveRelXLib;
	using System.Linq;
	using MiveRel.VirtualVolumes.Capabilities;
	using MiveRel.DTO.Server;

	internal class ImageCreator : DeviceCreationStrategy
	{
		public override ScsiDevices Create(DeviceSettings deviceSettings, ICapabilityProfile volumeProfile, 
			IStorageNodesProvider storageNodesProvider)
		{
			var component = MiveRelControllerManager.Instance.GetController();
			var nodeProfile = storageNodesProvider.RequestStorageNode(volumeProfile);
			var node = nodeProfile.StorageNode as StorageNode;
			if (node == null)
			{
				throw new VirtualVolumeException("Incompatible storage node passed.");
			}

			var target = SelectDeviceTarget(nodeProfile);
			if (target == null)
			{
				throw new VirtualVolumeException("No valid target found");
			}

			var scsiParameters = component.CreateNewParameters();

			var fileName = GenDeviceFileName(deviceSettings);

			scsiParameters.AppendParam("Size", deviceSettings.VolumeSize.ToString());

			node.CreateFile((nodeProfile.StorageSpaces as StorageSpaces)?[0].Path, fileName, MIVEREL_FILE_TYPE.MIVEREL_IMAGE_FILE, scsiParameters);

			// A fresh parameter set is used so the file's Size is not passed to the device, which
			// gets async mode and a 64 MB write-back cache.
			scsiParameters = component.CreateNewParameters();
			scsiParameters.AppendParam("asyncmode", "yes");
			scsiParameters.AppendParam("CacheMode", "wb");
			scsiParameters.AppendParam("CacheSizeMB", "64");

			var scsiDevice = node.CreateDevice((nodeProfile.StorageSpaces as StorageSpaces)?[0].Path, fileName,
				MIVEREL_DEVICE_TYPE.MIVEREL_IMAGE_DEVICE, scsiParameters);
			target.Bind(scsiDevice);

			return new ScsiDevices() { scsiDevice };
		}

		/// <summary>
		/// Throws when the node has no VirtualVolumes endpoint. An endpoint of another class gives
		/// null, which Create reports as no valid target.
		/// </summary>
		private static ScsiTargetProxyLu SelectDeviceTarget(StorageNodeProfile nodeProfile)
		{
			var endpoint =
				nodeProfile.ProtocolEndpoints.FirstOrDefault(
					target => target.ProtocolEndpointType == EProtocolEndpointType.VirtualVolumes);

			if (endpoint == null)
			{
				throw new VirtualVolumeException("No suitable target (VVols type) found");
			}

			return endpoint as ScsiTargetProxyLu;
		}
	}
}
