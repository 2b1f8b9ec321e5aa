using System.Runtime.Serialization;

namespace MiveRel.DTO.Server
{
    /// <summary>
    /// A SCSI target seen as a protocol endpoint.
    /// </summary>
    [DataContract]
    [System.Serializable]
    public class DtoScsiTarget : DtoProtocolEndpoint
    {
    }
}
