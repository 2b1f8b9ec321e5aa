/*
 * Fixed identifiers and display names for two capability profiles, Swap and Dump; each identifier
 * goes with the name declared just after it.
 */
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Capabilities;
using MiveRel.VirtualVolumes.Capabilities.Properties;
using MiveRel.VirtualVolumes.Common;
using MiveRel.VirtualVolumes.Common.Uid;


namespace MiveRel.VirtualVolumes.Capabilities
{
    public static class VmWareCapabilityProfilesConstants
    {
        public const string VmWareSwapCapabilityProfileUid = "976F8696-CF0C-4D25-B894-4714849C9580";
        public const string VmWareSwapCapabilityProfileName = "Swap";

        public const string VmWareDumpCapabilityProfileUid = "D29E0A46-52A4-41F0-8576-27C874D69848";
        public const string VmWareDumpCapabilityProfileName = "Dump";
    }
}
