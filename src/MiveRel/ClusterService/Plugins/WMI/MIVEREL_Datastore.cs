/*
 * Exposes a datastore DTO to WMI as MIVEREL_Datastore, with name, description and size passed
 * through. Its capability profile and storage node profile lists are copied into new arrays on
 * each read.
 */
using System.Linq;
using System.Management;
using System.Management.Instrumentation;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.ClusterService.Plugins.WMI
{
    [ManagementEntity(Name = "MIVEREL_Datastore")]
    public class MIVEREL_Datastore : WMI_MIVEREL_GenericObject<DtoDatastore>
    {
        [ManagementKey]
        public string ID => this.InstanceID;

        public MIVEREL_Datastore(DtoDatastore dataObject) 
            : base(dataObject)
        {
            
        }

        public MIVEREL_Datastore() : base()
        {
            
        }

        [ManagementProbe()]
        public string Name => this.entityData.Name;
        [ManagementProbe()]
        public string Description => this.entityData.Description;

        /// <summary>
        /// Size is reported as a 64-bit integer, unchanged from the DTO.
        /// </summary>
        [ManagementProbe()]
        public long Size => this.entityData.Size;

        [ManagementProbe()]
        public string[] CapabilityProfiles => this.entityData.CapabilityProfiles.ToArray();
        [ManagementProbe()]
        public string[] StorageNodeProfiles => this.entityData.StorageNodeProfiles.ToArray();
    }
}
