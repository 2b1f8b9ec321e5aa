/*
 * Builds the storage profile sent for a capability profile DTO. The profile id is the lower-cased
 * Uid, the name and description come from the DTO, and one sub-profile holds every capability
 * instance built by CapabilityInstanceMapper. DefaultStorageProfileMapper builds the same fields
 * for default profiles and adds an entity type list.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using MiveRel.ClusterService.Plugins.VASA.Types20;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.ClusterService.Plugins.VASA.Mappers
{
    public class StorageProfileMapper
    {
        public static StorageProfile DtoToStorageProfile(DtoCapabilityProfile storageCapabilityProfile)
        {
            var capabilityInstances =
                storageCapabilityProfile.Capabilities.Select(CapabilityInstanceMapper.DtoToCapabilityInstance).ToArray();
            // Creator, updater, generation and both timestamps are constants, so repeated calls
            // for a changed DTO report identical metadata. DateTime.Parse converts the 'Z'
            // timestamp to the host's local time.
            var storageProfile = new StorageProfile
                                     {
                                         profileId = storageCapabilityProfile.Uid.ToLower(),
                                         createdBy = "MiveRel",
                                         creationTime = DateTime.Parse("2015-08-14T17:43:25.970Z"),
                                         description = storageCapabilityProfile.Description,
                                         generationId = 0,
                                         lastUpdatedBy = "MiveRel",
                                         lastUpdatedTime = DateTime.Parse("2015-08-14T17:43:25.970Z"),
                                         name = storageCapabilityProfile.Name,
                                         constraints = new CapabilityConstraints
                                                           {
                                                               subProfiles = new[]
                                                                                 {
                                                                                     new SubProfile
                                                                                         {
                                                                                             // The sub-profile repeats the profile name. A DTO
                                                                                             // with no capabilities still gets this one
                                                                                             // sub-profile, with an empty capability array.
                                                                                             name = storageCapabilityProfile.Name,
                                                                                             capability = capabilityInstances
                                                                                         }
                                                                                 }
                                                           }
                                     };

            return storageProfile;

        }

    }
}
