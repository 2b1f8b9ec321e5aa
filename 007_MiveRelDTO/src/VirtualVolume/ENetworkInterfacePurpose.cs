using System;

namespace MiveRel.DTO.VirtualVolume
{
    [Flags]
    public enum ENetworkInterfacePurpose
    {
        Undefined = 0x00,
        SyncChannel = 0x01,
        HeartbeatChannel = 0x02,
        /// <summary>
        /// Both lower bits are set, so HasFlag(SyncChannel) and HasFlag(HeartbeatChannel) are also
        /// true.
        /// </summary>
        DataChannel = 0x03,
    }
}
