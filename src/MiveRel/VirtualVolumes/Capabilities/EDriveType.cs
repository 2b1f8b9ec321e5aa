/*
 * Drive kinds numbered from zero: SATA, SAS, SSD and RAM.
 */
namespace MiveRel.VirtualVolumes.Capabilities
{
    public enum EDriveType
    {
        Sata = 0,
        Sas = 1,
        Ssd = 2,
        Ram = 3
    }
}
