/*
 * Lifecycle states for virtual volume objects; Detached is the zero default.
 */
namespace MiveRel.VirtualVolumes.Common
{
    public enum EVVObjectState
    {
        Detached,
        Active,
        Inactive,
        Degraded
    }
}
