/*
 * Allowed-value rule for a property: its constraint kind and its transfer-object conversion.
 */
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.VirtualVolumes.Capabilities.Properties.Types
{
    public interface ICapabilityPropertyConstraint
    {
        ECapabilityPropertyConstraintType ConstraintType { get; }

        object GetDtoObject();
    }
}
