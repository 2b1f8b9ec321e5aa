using System;

namespace MiveRel.DTO.VirtualVolume
{
    [Flags]
    public enum ENetworkInterfaceUsagePurpose
    {
        Undefined = 0x00,
        SyncChannel = 0x01,
        HeartbeatChannel = 0x02,
        /// <summary>
        /// Both lower bits are set, so HasFlag(SyncChannel) and HasFlag(HeartbeatChannel) are also
        /// true.
        /// </summary>
        DataChannel = 0x03,
        Control = 0x04,
        Synchronization = 0x08,
        /// <summary>
        /// An interface profile made without a purpose serves both control and synchronization.
        /// </summary>
        Default = Control | Synchronization,
        SecondaryInterface = 0x10,
    }
}
