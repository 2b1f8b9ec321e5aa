/*
 * Describes one capability type: identifier, display name, description and its property
 * descriptors, with conversion to a transfer object.
 */
using System.Collections.Generic;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Capabilities.Properties;
using MiveRel.VirtualVolumes.Common.Uid;

namespace MiveRel.VirtualVolumes.Capabilities
{
    public interface ICapabilityDescriptor
    {
        ObjectUid Uid { get; }

        string FriendlyName { get; }

        string Description { get; }

        IReadOnlyList<ICapabilityPropertyDescriptor>  Properties { get; }

        ECapabilityType CapabilityType{ get; }

        DtoCapabilityDescriptor GetDtoObject();
    }
}
