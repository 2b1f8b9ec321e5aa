/*
 * SCSI device lifecycle states, from not initialized at zero to failed at five.
 */
namespace MiveRel.VirtualVolumes.Server
{
    public enum EScsiDeviceState
    {
        DeviceNotInitialized = 0,
        DeviceReady = 1,
        DeviceCreating = 2,
        DeviceInitializing = 3,
        DeviceMounting = 4,
        DeviceFailed = 5
    }
}
