/*
 * Non-generic enumerable of virtual volumes that also reports how many it holds.
 */
using MiveRel.ClusterService.Common.PersistStorage;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Capabilities;
using MiveRel.VirtualVolumes.Capabilities.Constraints;
using MiveRel.VirtualVolumes.Common;
using MiveRel.VirtualVolumes.Common.Uid;

namespace MiveRel.VirtualVolumes
{
    public interface IVirtualVolumes : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
