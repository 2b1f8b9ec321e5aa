namespace MiveRel.DTO.Server
{
    /// <summary>
    /// Zero is the SCSI target, so an unset field reads as that kind.
    /// </summary>
    public enum EProtocolEndpointType
    {
        ScsiTarget = 0,
        ScsiProxyLu = 1,
        IScsi = ScsiTarget,
        iSCSI = ScsiTarget,
        ProxyLu = ScsiProxyLu,
        VirtualVolumes = ScsiProxyLu,
    }
}
