/*
 * A capability with a type and a read-only list of constraints, which can be converted to a
 * transfer object.
 */
using System.Collections.Generic;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Capabilities.Constraints;

namespace MiveRel.VirtualVolumes.Capabilities
{
    public interface ICapability : IVVBaseObject
    {
        DtoCapability GetDtoObject();

        IReadOnlyList<CapabilityConstraint> PropertyValues { get; }

        ECapabilityType CapabilityType { get; }
    }
}
