/*
 * Named set of capabilities. A capability is looked up by type, added by identifier with a list of
 * parameter values, and removed by identifier; the profile converts to a full transfer object or
 * to a reference string.
 */
using System.Collections.Generic;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Capabilities.Properties;
using MiveRel.VirtualVolumes.Common.Uid;

namespace MiveRel.VirtualVolumes.Capabilities
{
    public interface ICapabilityProfile: IVVBaseObject
    {
        string Name { get; }
        string Description { get; }

        ICapabilities Capabilities { get; }

        DtoCapabilityProfile GetDtoObject();

        string GetDtoRefObject();

        ICapability GetCapability( ECapabilityType capabilityType );

        void AddCapability(string capabilityUid, List<DtoParameter> capabilityConstraints);

        void RemoveCapability(string capabilityUid);
    }
}
