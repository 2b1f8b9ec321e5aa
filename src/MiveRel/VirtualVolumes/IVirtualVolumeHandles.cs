/*
 * A handle ties a volume uid to a LUN id and a protocol endpoint; handle collections are
 * enumerable and convert all entries to transfer objects in one list, while the single-handle
 * interface stays internal.
 */
using System.Collections.Generic;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Common;
using MiveRel.VirtualVolumes.Common.Uid;
using MiveRel.VirtualVolumes.Server;

namespace MiveRel.VirtualVolumes
{
    internal interface IVirtualVolumeHandle
    {
        ObjectUid VirtualVolumeUid { get; }

        string LunId { get; }

        IProtocolEndpoint ProtocolEndpoint { get; }

        DtoVirtualVolumeHandle GetDtoObject();
    }

    public interface IVirtualVolumeHandles : System.Collections.IEnumerable
    {
        List<DtoVirtualVolumeHandle> GetDtoObjects();

        int Count { get; }
    }
}
