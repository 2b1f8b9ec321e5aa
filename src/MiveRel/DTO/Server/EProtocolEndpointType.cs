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
        // The VASA provider's name for its protocol endpoints: the proxy LUNs, whose EUI-64 the
        // virtual volume handles name.
        iSCSI = ScsiProxyLu,
        ProxyLu = ScsiProxyLu,
        VirtualVolumes = ScsiProxyLu,
    }
}
