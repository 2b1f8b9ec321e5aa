using MiveRel.ClusterService.Common.PersistStorage;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Capabilities;
using MiveRel.VirtualVolumes.Capabilities.Constraints;
using MiveRel.VirtualVolumes.Capabilities.Descriptors;
using MiveRel.VirtualVolumes.Common;
using MiveRel.VirtualVolumes.Common.Uid;
using MiveRel.VirtualVolumes.Common.Utils;
using MiveRel.VirtualVolumes.Component.Resources.MiveRelVirtualVolume;
using MiveRel.VirtualVolumes.Csv.Persistent;
using MiveRel.VirtualVolumes.Datastore;
using MiveRel.VirtualVolumes.VMWare;
using MiveRelX.Scsi;

namespace MiveRel.VirtualVolumes
{
    /// <summary>
    /// Non-generic enumeration, so items come out as object and must be cast.
    /// </summary>
    public interface IVirtualVolumes : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
