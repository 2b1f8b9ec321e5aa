/*
 * Value types a capability property can hold: bool, long or string.
 */
namespace MiveRel.VirtualVolumes.Capabilities.Properties
{
    public enum EPropertyValueType
    {
        Bool,
        Long,
        String
    }
}
