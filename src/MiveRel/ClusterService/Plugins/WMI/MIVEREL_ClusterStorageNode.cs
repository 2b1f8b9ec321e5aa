/*
 * Exposes a storage node DTO to WMI, keyed by the DTO's Uid and reporting its IP address, name and
 * description as read-only properties.
 */
using System.Management;
using System.Management.Instrumentation;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.ClusterService.Plugins.WMI
{
    /// <summary>
    /// Published under the WMI class name MIVEREL_ClusterStorageNode.
    /// </summary>
    [ManagementEntity(Name = "MIVEREL_ClusterStorageNode")]
    public class MIVEREL_ClusterStorageNode : WMI_MIVEREL_GenericObject<DtoStorageNode>
    {
        /// <summary>
        /// The WMI instance key, taken from InstanceID, which the base sets to the DTO's Uid.
        /// </summary>
        [ManagementKey]
        public string ID => this.InstanceID;

        public MIVEREL_ClusterStorageNode(DtoStorageNode dataObject)
            : base(dataObject)
        {

        }

        public MIVEREL_ClusterStorageNode()
            : base()
        {

        }

        /// <summary>
        /// The DTO's IpAddress is exposed under the WMI property name Address.
        /// </summary>
        [ManagementProbe()]
        public string Address => this.entityData.IpAddress;
        [ManagementProbe()]
        public string Name => this.entityData.Name;
        [ManagementProbe()]
        public string Description => this.entityData.Description;
    }
}
