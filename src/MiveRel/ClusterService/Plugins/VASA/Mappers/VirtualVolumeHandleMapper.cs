/*
 * Builds a virtual volume handle that pairs a volume id with a protocol endpoint's in-band id and
 * a secondary id taken from the LUN id.
 */
using MiveRel.ClusterService.Plugins.VASA.Types20;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.ClusterService.Plugins.VASA.Mappers
{
    public class VirtualVolumeHandleMapper
    {
        public static VirtualVolumeHandle DtoToVirtualVolumeHandle(DtoVirtualVolumeHandle virtualVolumeHandle)
        {
            var virtualVolumeHandlePe = new VirtualVolumeHandle
                                              {
                                                  uniqueIdentifier =VvolIdMapper.UidToVvolId(virtualVolumeHandle.VvolId),
                                                  peInBandId = new ProtocolEndpointInbandId
                                                      {
                                                          lunId = PeIdMapper.UidToPeId(virtualVolumeHandle.ProtocolEndpoint.Eui64Id),
                                                          protocolEndpointType = ProtocolEndpointTypeEnum.SCSI.ToString()
                                                      },
                                                    vvolSecondaryId = virtualVolumeHandle.LunId.Replace("0000D2","0xD2")
                                              };
            return virtualVolumeHandlePe;
        }
    }
}
