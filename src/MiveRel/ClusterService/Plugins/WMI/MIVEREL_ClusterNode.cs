using System.Management.Instrumentation;
using MiveRel.DTO;

namespace MiveRel.ClusterService.Plugins.WMI
{
    /// <summary>
    /// Published to WMI as class MIVEREL_ClusterNode; every property is a read-only probe, so
    /// clients can query nodes but never change them.
    /// </summary>
    [ManagementEntity(Name = "MIVEREL_ClusterNode")]
    public class MIVEREL_ClusterNode : WMI_MIVEREL_GenericObject<SwClusterNodeData>
    {
        /// <summary>
        /// WMI identifies each instance by this key, so it must stay unique per node and stable
        /// across queries.
        /// </summary>
        [ManagementKey]
        public string ID
        {
            get { return InstanceID; }
        }

        public MIVEREL_ClusterNode(SwClusterNodeData dataObject)
                : base(dataObject)
        {
        }

        /// <summary>
        /// WMI instrumentation needs a parameterless constructor; entityData is not set by this
        /// one.
        /// </summary>
        public MIVEREL_ClusterNode()
        {
        }

        [ManagementProbe]
        public string Address
        {
            get { return entityData.Address; }
        }

        [ManagementProbe]
        public string Name
        {
            get { return entityData.Name; }
        }

        [ManagementProbe]
        public string Description
        {
            get { return entityData.Description; }
        }
    }
}
