/*
 * Builds default profile objects, which carry the same fields as a storage profile plus an
 * entityType list naming the Config, Data and Swap virtual volume types. DtoToStorageProfile
 * builds one from a capability profile DTO, filling the fields the same way StorageProfileMapper
 * does. StorageProfileToDefaultStorageProfile turns an already mapped StorageProfile into a
 * default profile by copying its fields.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using MiveRel.ClusterService.Plugins.VASA.Types20;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.ClusterService.Plugins.VASA.Mappers
{
    public class DefaultStorageProfileMapper
    {
        public static DefaultProfile DtoToStorageProfile(DtoCapabilityProfile storageCapabilityProfile)
        {
            // Each DTO capability becomes one capability instance, in list order, and all of them
            // go into a single sub-profile.
            var capabilityInstances =
                storageCapabilityProfile.Capabilities.Select(CapabilityInstanceMapper.DtoToCapabilityInstance).ToArray();
            // Creator, updater, generation 0 and both timestamps are constants, so every call
            // returns the same metadata no matter when the profile changed. DateTime.Parse turns
            // the UTC 'Z' string into local time, so the stored value depends on the host's time
            // zone.
            var storageProfile = new DefaultProfile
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
                                                                                             // The only sub-profile takes the profile's own name.
                                                                                             name = storageCapabilityProfile.Name,
                                                                                             capability = capabilityInstances
                                                                                         }
                                                                                 }
                                                           },
                                         entityType =
                                             new[]
                                                 {
                                                     VirtualVolumeTypeEnum.Config.ToString(),
                                                     VirtualVolumeTypeEnum.Data.ToString(),
                                                     VirtualVolumeTypeEnum.Swap.ToString()
                                                 }


                                     };

            return storageProfile;
        }

        /// <summary>
        /// Keeps every field of the given profile, including its timestamps, generation and
        /// constraints, and only adds the entityType list.
        /// </summary>
        public static DefaultProfile StorageProfileToDefaultStorageProfile(StorageProfile storageCapabilityProfile)
        {
            // The entity type strings are enum member names produced by ToString, so renaming a
            // member of VirtualVolumeTypeEnum changes what is sent.
            var storageProfile = new DefaultProfile
            {
                profileId = storageCapabilityProfile.profileId,
                createdBy = storageCapabilityProfile.createdBy,
                creationTime = storageCapabilityProfile.creationTime,
                description = storageCapabilityProfile.description,
                generationId = storageCapabilityProfile.generationId,
                lastUpdatedBy = storageCapabilityProfile.lastUpdatedBy,
                lastUpdatedTime = storageCapabilityProfile.lastUpdatedTime,
                name = storageCapabilityProfile.name,
                constraints = storageCapabilityProfile.constraints,
                entityType =
                    new[]
                                                 {
                                                     VirtualVolumeTypeEnum.Config.ToString(),
                                                     VirtualVolumeTypeEnum.Data.ToString(),
                                                     VirtualVolumeTypeEnum.Swap.ToString()
                                                 }
            };

            return storageProfile;

        }

    }
}
