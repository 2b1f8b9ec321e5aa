namespace MiveRel.VirtualVolumes.Capabilities.Properties.Types
{
    /// <summary>
    /// None is the zero value, so an unset field means no constraint.
    /// </summary>
    public enum ECapabilityPropertyConstraintType
    {
        None,
        DiscretSet,
        Range,
        Set
    }
}
