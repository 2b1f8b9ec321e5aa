/*
 * Supplies storage node profiles: the profile for a known node, one node matching a capability
 * profile, or a requested number of nodes for a profile; results are concrete StorageNodeProfile
 * objects rather than the interface.
 */
using System.Collections.Generic;
using MiveRel.ClusterService.Common.PersistStorage;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Capabilities;
using MiveRel.VirtualVolumes.Common;
using MiveRel.VirtualVolumes.Common.Component;
using MiveRel.VirtualVolumes.Common.Parameters;
using MiveRel.VirtualVolumes.Common.PersistStorage;
using MiveRel.VirtualVolumes.Common.Uid;
using MiveRel.VirtualVolumes.Server;

namespace MiveRel.VirtualVolumes
{
    internal interface IStorageNodesProvider
    {
        StorageNodeProfile GetStorageNodeInfo(IStorageNode storageNode);

        StorageNodeProfile RequestStorageNode(ICapabilityProfile profile);

        List<StorageNodeProfile> RequestStorageNodes(int nodesCount, ICapabilityProfile profile);
    }
}
