/*
 * Exposes a virtual volume object to WMI as a read-only instance: the constructor passes the
 * volume to the generic base, each probe reads one field of entityData, and ID supplies the WMI
 * key.
 */
using System.Management.Instrumentation;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.ClusterService.Plugins.WMI
{
    /// <summary>
    /// Published to WMI as MIVEREL_VirtualVolume; all properties are read-only probes over the
    /// wrapped volume object.
    /// </summary>
    [ManagementEntity(Name = "MIVEREL_VirtualVolume")]
    public class MIVEREL_VirtualVolume : WMI_MIVEREL_GenericObject<DtoVirtualVolume>
    {
        /// <summary>
        /// As the key property, this value is what WMI clients use to tell instances apart and look
        /// one up.
        /// </summary>
        [ManagementKey]
        public string ID
        {
            get { return InstanceID; }
        }

        public MIVEREL_VirtualVolume(DtoVirtualVolume dataObject)
                : base(dataObject)
        {
        }

        public MIVEREL_VirtualVolume()
        {
        }

        [ManagementProbe]
        public string Name
        {
            get { return entityData.Name; }
        }
        
        [ManagementProbe]
        public string SerialId
        {
            get { return entityData.SerialId; }
        }

        /// <summary>
        /// A long becomes a signed 64-bit WMI property, so sizes above the 32-bit range pass
        /// through unchanged.
        /// </summary>
        [ManagementProbe]
        public long Size
        {
            get { return entityData.Size; }
        }

        [ManagementProbe]
        public string DatastoreUid
        {
            get { return entityData.DatastoreUid; }
        }
    }
}
