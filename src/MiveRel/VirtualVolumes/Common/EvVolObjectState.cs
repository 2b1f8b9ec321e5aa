/*
 * Object states: Detached at zero, then Active, Inactive, Degraded and Maintenance.
 */
namespace MiveRel.VirtualVolumes.Common
{
    public enum EvVolObjectState
    {
        Detached = 0,
        Active = 1,
        Inactive = 2,
        Degraded = 3,
        Maintenance = 4
    }
}
