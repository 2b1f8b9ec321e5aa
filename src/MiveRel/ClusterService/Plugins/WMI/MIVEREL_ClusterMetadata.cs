/*
 * Exposes a metadata DTO to WMI as MIVEREL_ClusterMetadata, keyed by the DTO's Uid through the
 * generic base.
 */
using System.Management;
using System.Management.Instrumentation;
using MiveRel.DTO;

namespace MiveRel.ClusterService.Plugins.WMI
{
    [ManagementEntity(Name = "MIVEREL_ClusterMetadata")]
    public class MIVEREL_ClusterMetadata : WMI_MIVEREL_GenericObject<DtoMetadata>
    {
        [ManagementKey]
        public string ID => this.InstanceID;

        public MIVEREL_ClusterMetadata(DtoMetadata dataObject)
            : base(dataObject)
        {

        }

        public MIVEREL_ClusterMetadata()
            : base()
        {

        }

        /// <summary>
        /// The Address property is filled from the DTO's Name field.
        /// </summary>
        [ManagementProbe()]
        public string Address => this.entityData.Name;
    }
}
