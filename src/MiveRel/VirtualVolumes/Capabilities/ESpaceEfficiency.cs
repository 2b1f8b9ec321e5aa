/*
 * Space efficiency choice for virtual volume capabilities: Thick (0) or Thin.
 */
namespace MiveRel.VirtualVolumes.Capabilities
{
    public enum ESpaceEfficiency
    {
        Thick,
        Thin
    }
}
