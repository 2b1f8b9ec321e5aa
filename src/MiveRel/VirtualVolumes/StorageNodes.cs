/*
 * A list of storage nodes that also serves as IStorageNodes through List inheritance.
 */
using System.Collections.Generic;
using MiveRel.VirtualVolumes.Server;

namespace MiveRel.VirtualVolumes
{
    internal class StorageNodes : List<StorageNode>, IStorageNodes
    {
        public List<ScsiDevice> SelectDevices(List<string> deviceUids)
        {
            return null;
        }
    }
}
