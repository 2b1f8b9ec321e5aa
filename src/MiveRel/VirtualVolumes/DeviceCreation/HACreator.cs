/*
 * Builds a high-availability SCSI device replicated across storage nodes. It accepts only two or
 * three nodes, because the parameter code throws for any other count. Create asks the provider for
 * as many nodes as the sync plus async replication ways. It picks one target per node and a single
 * LUN shared by all of them. It then builds one parameter tree, with node 0's settings at the root
 * and the other nodes under "partner1" and "partner2". Only node 0 is asked to create the device;
 * the copies on the other nodes are then looked up by target name and LUN.
 */
namespace MiveRel.VirtualVolumes.DeviceCreation
{
	using MiveRel.VirtualVolumes.Common.Exceptions;
	using MiveRel.VirtualVolumes.Server;
	using MiveRel.VirtualVolumes.Settings;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using MiveRelXLib;
	using MiveRel.VirtualVolumes.Capabilities;
	using System.Runtime.InteropServices;
	using MiveRel.DTO.Server;
	using MiveRel.DTO.VirtualVolume;

	internal class HACreator : DeviceCreationStrategy
	{
		/// <summary>
		/// Holds one node's heartbeat and sync addresses, each an IP address and the iSCSI port
		/// joined by a colon.
		/// </summary>
		private class HaInterfacesConfig
		{
			public readonly string Heartbeat;
			public readonly string Sync;

			public HaInterfacesConfig(string heartbeat, string sync)
			{
				Heartbeat = heartbeat;
				Sync = sync;
			}
		}

		/// <summary>
		/// Holds one node's target IQN and the LUN the device takes on it; SelectDeviceTargets
		/// gives every node the same LUN.
		/// </summary>
		private class HaTargetsConfig
		{
			public readonly string TargetName;
			public readonly int DeviceLun;

			public HaTargetsConfig(string target, int deviceLun)
			{
				TargetName = target;
				DeviceLun = deviceLun;
			}
		}

		public override ScsiDevices Create(DeviceSettings deviceSettings, ICapabilityProfile profile, IStorageNodesProvider storageNodesProvider)
		{
			// Only HA settings carry the replication counts that size the node set, so other
			// settings types are rejected before any node is requested.
			var haDeviceSettings = deviceSettings as HADeviceSettings;
			if (haDeviceSettings == null)
			{
				throw new VirtualVolumeException("Incompatible device settings object passed.");
			}

			var nodesCnt = EvalNodesNumber(haDeviceSettings);
			var nodeProfiles = storageNodesProvider.RequestStorageNodes(nodesCnt, profile);
			// The provider may return fewer nodes than asked, and this check stops before any
			// device exists; any extra nodes pass the check and are all used.
			if (nodeProfiles.Count() < nodesCnt)
			{
				throw new VirtualVolumeException(
					string.Format("Not enough requested nodes found. Needed: {0} found: {1}",
						nodesCnt, nodeProfiles.Count()));
			}

			var devicesTargets = SelectDeviceTargets(haDeviceSettings, profile, nodeProfiles);

			// Generated once and passed down, so every node block names the same base file.
			var fileName = GenDeviceFileName(haDeviceSettings);
			var deviceParameters = PrepareDeviceParameters(haDeviceSettings, profile, nodeProfiles, devicesTargets, fileName);

			var node0 = nodeProfiles[0].StorageNode as StorageNode;
			if (node0 == null)
			{
				throw new VirtualVolumeException(
					string.Format("Storage node profile '{0}' is referenced to invalid type of storage node!", nodeProfiles[0].Uid));
			}

			var scsiDevice = node0.CreateDevice((node0.StorageSpaces as StorageSpaces)?[0].Path, fileName, MIVEREL_DEVICE_TYPE.MIVEREL_HA_DEVICE,
				deviceParameters);

			// The result starts with node 0's device, and a partner's device is added only when it
			// is found, so the list can hold fewer devices than nodes.
			var dev = new ScsiDevices(nodeProfiles.Count) { scsiDevice };
			for (var i = 1; i < nodeProfiles.Count; i++)
			{
				// Refreshed first so that the endpoint and device lists can include the device
				// just made through node 0.
				nodeProfiles[i].StorageNode.Refresh();
				var found = nodeProfiles[i].StorageNode.ProtocolEndpoints.GetProtocolEndpoint(devicesTargets[i].TargetName)?.Devices.GetDevice(devicesTargets[i].DeviceLun) as ScsiDevice;
				if (found != null)
				{
					dev.Add(found);
				}
			}

			return dev;
        }

        private static int EvalNodesNumber(HADeviceSettings haDeviceSettings)
		{
			return haDeviceSettings.Replication.SyncReplicationWaysNum +
				   haDeviceSettings.Replication.AsyncReplicationWaysNum;
		}

		/// <summary>
		/// Interfaces are computed once for all nodes because each block cites its partner's
		/// addresses rather than its own. The initialization method is appended to the root after
		/// every node block.
		/// </summary>
		private MiveRelXLib.Parameters PrepareDeviceParameters(HADeviceSettings haDeviceSettings, ICapabilityProfile profile,
			IReadOnlyList<StorageNodeProfile> nodeProfiles, IReadOnlyList<HaTargetsConfig> targetsConfig, string fileName = "")
		{
			var rootParameters = new MiveRelXLib.Parameters();

			var interfacesConfig = SelectNodesInterfaces(haDeviceSettings, profile, nodeProfiles);

            for (var i = 0; i < nodeProfiles.Count; i++)
			{
				PrepareNodeParameters(rootParameters, haDeviceSettings, profile, nodeProfiles[i], i, interfacesConfig, targetsConfig, fileName);
			}

			rootParameters.AppendParam("InitializationMethod", "NotSynchronize");
			return rootParameters;
        }

        /// <summary>
        /// Puts the LUN, cut to 16 bits, into both bits 16 to 31 and bits 0 to 15 over a fixed high
        /// part, as 16 hex digits. For LUN 1, 0x0000D20000000000 + 0x10000 + 1 gives
        /// "0x0000D20000010001". A LUN of 65537 is cut to 1 and gives the same string.
        /// </summary>
        private string ExtendedLun(int shortLun)
        {
            ushort ext = (ushort)shortLun;
            ulong extLun = 0x0000D20000000000 + ((ulong)ext << 16) + ext;
            return "0x" + extLun.ToString("X16");
        }

        /// <summary>
        /// Node 0 takes node 1 as its partner, while nodes 1 and 2 both take node 0. Sync and
        /// heartbeat addresses are those of the partner, tagged "#p1" as its LUN is: each block
        /// names a single partner.
        /// </summary>
        private void PrepareNodeParameters(IParameters rootDeviceParameters, HADeviceSettings haDeviceSettings, ICapabilityProfile profile, IStorageNodeProfile nodeProfile, int nodeNum,
			IReadOnlyList<HaInterfacesConfig> interfacesConfig, IReadOnlyList<HaTargetsConfig> targetsConfig, string fileName = "")
		{
			if (profile == null)
			{
				throw new ArgumentNullException("profile", "Parameter is mandatory and cannot be null or empty");
			}

			IParameters deviceParameters;
			int evalPartnerNum = 0;
			// Node 0 writes straight into the root, while nodes 1 and 2 get their own named
			// blocks. Any other nodeNum throws.
			switch (nodeNum)
			{
                case 0:
                    evalPartnerNum = 1;
                    deviceParameters = rootDeviceParameters;
                    break;
				case 1:
					evalPartnerNum = 0;
					deviceParameters = rootDeviceParameters.AppendParams("partner1");
					break;
				case 2:
					evalPartnerNum = 0;
					deviceParameters = rootDeviceParameters.AppendParams("partner2");
					break;
				default:
					throw new ArgumentOutOfRangeException("nodeNum", string.Format("nodeNum is {0}", nodeNum));
			}

			// Node 0's partner is node 1, so a single node fails here: two targets are needed even
			// for node 0's block.
			if (targetsConfig.Count <= evalPartnerNum || targetsConfig.Count <= nodeNum)
			{
				throw new ArgumentException(string.Format("targetsConfig list is too short ({0}) for node #{1} partner #{2}",
					targetsConfig.Count, nodeNum, evalPartnerNum));
			}
			if (interfacesConfig.Count <= evalPartnerNum)
			{
				throw new ArgumentException(string.Format("interfacesConfig list is too short ({0}) for partner #{1}",
					interfacesConfig.Count, evalPartnerNum));
			}

			// Path and credentials come from this node itself; only the interface and partner LUN
			// entries come from the partner.
			var path = (nodeProfile.StorageSpaces as StorageSpaces)?[0].Path;
			// Create always passes the shared name. An empty name makes each block call
			// GenDeviceFileName on its own.
			var fileNameAdjusted = string.IsNullOrEmpty(fileName) ? GenDeviceFileName(haDeviceSettings) : fileName;

			var authData = nodeProfile.StorageNode.AuthData;
			var serviceInfo = nodeProfile.StorageNode.Service;

			deviceParameters.AppendParam("HostName", serviceInfo.IpAddress.ToString());
			deviceParameters.AppendParam("PortNumber", serviceInfo.CtrlPortNumber.ToString());
			deviceParameters.AppendParam("UserName", authData.Login);
			deviceParameters.AppendParam("Password", authData.Password);
			deviceParameters.AppendParam("BaseName", fileNameAdjusted);
			deviceParameters.AppendParam("Path", path);
			// Every node creates its own image of the volume size. CHAP is off with empty
			// credentials, and the target chosen earlier is reused rather than created.
			deviceParameters.AppendParam("CreateImage", "true");
			deviceParameters.AppendParam("Size", haDeviceSettings.VolumeSize.ToString());
			deviceParameters.AppendParam("ChapType", "none");
			deviceParameters.AppendParam("ChapLogin", "");
			deviceParameters.AppendParam("ChapPassword", "");
			deviceParameters.AppendParam("MChapName", "");
			deviceParameters.AppendParam("MChapSecret", "");
			deviceParameters.AppendParam("SyncInterface",
				"#p1=" + interfacesConfig[evalPartnerNum].Sync);
			deviceParameters.AppendParam("HBInterface",
				"#p1=" + interfacesConfig[evalPartnerNum].Heartbeat);
			deviceParameters.AppendParam("NodeAutoSynchEnabled", "1");
			deviceParameters.AppendParam("ALUAOptimized", "0");
			deviceParameters.AppendParam("CreateNewTarget", "0");
			deviceParameters.AppendParam("TargetName", targetsConfig[nodeNum].TargetName);
			deviceParameters.AppendParam("DeviceLUN", targetsConfig[nodeNum].DeviceLun.ToString());
			deviceParameters.AppendParam("CreateTarget", "false");

			var lun = ExtendedLun(targetsConfig[nodeNum].DeviceLun);
			deviceParameters.AppendParam("lun", lun);
			// The partner is always written as "#p1", whichever node it is, as for its interfaces.
			deviceParameters.AppendParam("PartnerLUN", "#p1=" + ExtendedLun(targetsConfig[evalPartnerNum].DeviceLun));
		}

		/// <summary>
		/// Heartbeat uses the node's Control interface and sync uses its Synchronization interface,
		/// both with the node's iSCSI port. When either interface profile is missing, that entry is
		/// just ":" and the port, because concatenation treats null as empty.
		/// </summary>
		private static List<HaInterfacesConfig> SelectNodesInterfaces(HADeviceSettings haDeviceSettings, ICapabilityProfile profile,
			IReadOnlyCollection<StorageNodeProfile> nodeProfiles)
		{
			var haInterfaces = new List<HaInterfacesConfig>(nodeProfiles.Count) { Capacity = nodeProfiles.Count };

			haInterfaces.AddRange(nodeProfiles
				.Select(node => new HaInterfacesConfig(node.NetworkInterfaces.GetInterfaceProfile(ENetworkInterfaceUsagePurpose.Control)?.Interface.IPAddress + ":" + node.StorageNode.Service.IscsiPortNumber, node.NetworkInterfaces.GetInterfaceProfile(ENetworkInterfaceUsagePurpose.Synchronization)?.Interface.IPAddress + ":" + node.StorageNode.Service.IscsiPortNumber)));

			return haInterfaces;
		}

		/// <summary>
		/// Each node takes its first VirtualVolumes endpoint, or its first endpoint of any type
		/// when it has none. One LUN, chosen as free across all the targets, is given to every
		/// node.
		/// </summary>
		private static List<HaTargetsConfig> SelectDeviceTargets(HADeviceSettings haDeviceSettings, ICapabilityProfile profile,
			IReadOnlyCollection<StorageNodeProfile> nodeProfiles)
		{
			var result = new List<HaTargetsConfig>(nodeProfiles.Count) { Capacity = nodeProfiles.Count };

			var targets = new List<IProtocolEndpoint>(nodeProfiles.Count) { Capacity = nodeProfiles.Count };
			targets.AddRange(nodeProfiles.Select(nodeProfile =>
				nodeProfile.ProtocolEndpoints.FirstOrDefault(
					target => target.ProtocolEndpointType == EProtocolEndpointType.VirtualVolumes)
				?? nodeProfile.ProtocolEndpoints[0]));

			int freeLun = SelectTargetsFreeLun(targets);

			result.AddRange(targets.Select(target => new HaTargetsConfig(target.Iqn, freeLun)));
			return result;
		}

		/// <summary>
		/// With no devices on any target, the result is 1 if some target is of VirtualVolumes type
		/// and 0 otherwise. With devices present, it is one past the first used LUN, in the set's
		/// enumeration order, whose successor is unused. For example, with used LUNs 0, 1 and 3 met
		/// in that order, 0 is skipped because 1 is used, and the result is 2.
		/// </summary>
		private static int SelectTargetsFreeLun(IEnumerable<IProtocolEndpoint> forTargets)
		{
			var usedLuns = new HashSet<int>();
			int result = 0;
			bool hasVVolsTarget = false;

			foreach (var target in forTargets)
			{
				if (target.ProtocolEndpointType == EProtocolEndpointType.VirtualVolumes)
				{
					hasVVolsTarget = true;
				}

				foreach (IScsiDevice device in target.Devices)
				{
					usedLuns.Add(device.LunIdOutband);
				}
			}

			if (!usedLuns.Any())
			{
				result = (hasVVolsTarget) ? 1 : 0;
			}
			else
			{
				foreach (var lun in usedLuns.Where(lun => !usedLuns.Contains(lun + 1)))
				{
					result = lun + 1;
					break;
				}
			}
            return result;
        }
    }
}
