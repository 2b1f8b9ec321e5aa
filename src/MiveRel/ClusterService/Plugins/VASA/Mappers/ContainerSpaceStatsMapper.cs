/*
 * Reports a datastore's space figures and publishes the same physical numbers as its logical ones.
 */
using MiveRel.ClusterService.Plugins.VASA.Types20;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.ClusterService.Plugins.VASA.Mappers
{
    public class ContainerSpaceStatsMapper
    {
        public static ContainerSpaceStats DtoToContainerSpaceStats(DtoResourceSpaceStats spaceStats)
        {
            var physicalFree = spaceStats.AvailSpaceMb;
            var physicalTotal = spaceStats.SizeMb;
            // Used space is derived, not read: with SizeMb 1000 and AvailSpaceMb 250, used is 750.
            // The logical free, limit and used fields repeat the physical free, total and used.
            var physicalUsed = physicalTotal-physicalFree;

            var containerSpaceStats = new ContainerSpaceStats
                                          {
                                              logicalFree = physicalFree,
                                              logicalLimit = physicalTotal,
                                              logicalUsed = physicalUsed,
                                              objectId = spaceStats.ObjectId,
                                              physicalFree = physicalFree,
                                              physicalTotal = physicalTotal,
                                              physicalUsed = physicalUsed
                                          };

            return containerSpaceStats;
        }
    }
}
