/*
 * Read-only view of one capability property: identifier, name, value type, mandatory and hint
 * flags, default value, allowed values with their constraint type, and conversion to a transfer
 * object.
 */
using System;
using System.Collections.Generic;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Capabilities.Properties.Types;
using MiveRel.VirtualVolumes.Common.Uid;

namespace MiveRel.VirtualVolumes.Capabilities.Properties
{
    public interface ICapabilityPropertyDescriptor
    {
        bool Hint { get; }
        Type ValueType { get; }
        ECapabilityPropertyConstraintType ConstraintType { get; }
        ObjectUid Uid { get; }
        string Name { get; }
        bool IsMandatory { get; }

        IReadOnlyList<ICapabilityPropertyConstraint> AllowedValues { get; }

        object DefaultValue { get; }

        DtoCapabilityPropertyDescriptor GetDtoObject();
    }
}
