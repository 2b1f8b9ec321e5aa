/*
 * Counted collection of capability profiles, enumerable through the generic interface.
 */
using System.Collections;
using System.Collections.Generic;

namespace MiveRel.VirtualVolumes.Capabilities
{
    public interface ICapabilityProfiles : System.Collections.Generic.IEnumerable<ICapabilityProfile>, System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
