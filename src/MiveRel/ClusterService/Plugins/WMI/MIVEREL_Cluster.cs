/*
 * Exposes a cluster DTO to WMI as class MIVEREL_Cluster, with the generic base storing the DTO and
 * publishing the instance. The key and both string properties are read live from that DTO, so they
 * reflect its current values.
 */
using System.Management;
using System.Management.Instrumentation;
using MiveRel.DTO;

namespace MiveRel.ClusterService.Plugins.WMI
{
    [ManagementEntity(Name = "MIVEREL_Cluster")]
    public class MIVEREL_Cluster : WMI_MIVEREL_GenericObject<SwClusterData>
    {
        [ManagementKey]
        public string ID => this.InstanceID;

        public MIVEREL_Cluster(SwClusterData dataObject)
            : base(dataObject)
        {

        }

        public MIVEREL_Cluster()
            : base()
        {

        }

        /// <summary>
        /// Reads entityData, which is set only when the constructor received a non-null DTO.
        /// </summary>
        [ManagementProbe()]
        public string Name => this.entityData.Name;
        [ManagementProbe()]
        public string Description => this.entityData.Description;
    }
}
