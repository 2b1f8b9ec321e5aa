/*
 * Non-generic capability collection; removal works by capability type or by object and returns
 * whether anything was removed.
 */
using System.Collections;
using System.Collections.Generic;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.VirtualVolumes.Capabilities
{
    public interface ICapabilities:IEnumerable
    {
        int Count { get; }

        void AddCapability(Capability capability);

        bool RemoveCapability(ECapabilityType capabilityType);

        bool RemoveCapability(Capability capability);
    }
}
