/*
 * SCSI target kinds: Undefined at zero, then Simple and VmWare.
 */
namespace MiveRel.VirtualVolumes.Server
{
    public enum EScsiTargetType
    {
        Undefined = 0,
        Simple = 1,
        VmWare = 2
    }
}
