/*
 * Maps a protocol endpoint DTO to the endpoint record, deriving its id from the endpoint's Eui64Id
 * through PeIdMapper.
 */
using MiveRel.ClusterService.Plugins.VASA.Types20;
using MiveRel.DTO.Server;

namespace MiveRel.ClusterService.Plugins.VASA.Mappers
{
    public class ProtocolEndpointMapper
    {
        public static ProtocolEndpoint DtoToProtocolEndpoint(DtoProtocolEndpoint protocolEndpoint)
        {
            // The same id serves as both uniqueIdentifier and the in-band lunId.
            // VirtualVolumeHandleMapper derives its lunId the same way, so handles refer to this
            // endpoint by a matching string.
            var peId = PeIdMapper.UidToPeId(protocolEndpoint.Eui64Id);
            // Auth type, bind capability and endpoint type are fixed. The enum values are sent as
            // their member names.
            var protEndpoint = new ProtocolEndpoint
                                   {
                                       uniqueIdentifier = peId,
                                       authType =
                                           ProtocolEndpointAuthEnum.NoAccess.
                                           ToString(),
                                       inBandBindCapability = "None",
                                       inBandId =
                                           new ProtocolEndpointInbandId
                                               {
                                                   lunId
                                                       =
                                                       peId,
                                                   protocolEndpointType
                                                       =
                                                       ProtocolEndpointTypeEnum.
                                                       SCSI.
                                                       ToString()
                                               }
                                   };
            return protEndpoint;
        }
    }
}
