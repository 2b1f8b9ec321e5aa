/*
 * Saves state to persistent storage and reloads it from a transfer object; LoadState's storage
 * argument is optional.
 */
using MiveRel.ClusterService.Common.PersistStorage;
using MiveRel.DTO;

namespace MiveRel.VirtualVolumes.Common.PersistStorage
{
    internal interface IPersistStorageObject
    {
        void SaveState(IPersistStorage storage);
        void LoadState(DtoBase objectState, IPersistStorage storage = null);
    }
}
