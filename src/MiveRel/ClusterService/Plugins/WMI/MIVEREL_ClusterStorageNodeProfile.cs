/*
 * Exposes a storage node profile DTO to WMI as MIVEREL_ClusterStorageNodeProfile. Scalar fields
 * pass through, and each collection is copied into a new array on every read, so WMI clients get a
 * snapshot rather than the DTO's list.
 */
using System.Linq;
using System.Management;
using System.Management.Instrumentation;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.ClusterService.Plugins.WMI
{
    [ManagementEntity(Name = "MIVEREL_ClusterStorageNodeProfile")]
    public class MIVEREL_ClusterStorageNodeProfile : WMI_MIVEREL_GenericObject<DtoStorageNodeProfile>
    {
        [ManagementKey]
        public string ID => this.InstanceID;

        public MIVEREL_ClusterStorageNodeProfile(DtoStorageNodeProfile dataObject)
            : base(dataObject)
        {

        }

        public MIVEREL_ClusterStorageNodeProfile()
            : base()
        {

        }

        [ManagementProbe()]
        public string NodeUid => this.entityData.NodeUid;
        [ManagementProbe()]
        public string Name => this.entityData.Name;
        [ManagementProbe()]
        public string Description => this.entityData.Description;

        [ManagementProbe()]
        public string[] ProtocolEndpoints => this.entityData.ProtocolEndpoints.ToArray();
        [ManagementProbe()]
        public string[] StorageSpaces => this.entityData.StorageSpaces.ToArray();

        /// <summary>
        /// Joins each interface profile as address, port and purpose separated by colons, for
        /// example NetAddress nodeA, PortNumber 3260 and purpose Data give "nodeA:3260:Data".
        /// </summary>
        [ManagementProbe()]
        public string[] Capabilities => this.entityData.InterfaceProfiles.Select(element => element.NetAddress + ":" + element.PortNumber + ":" + element.InterfaceUsagePurpose).ToArray();
    }
}
