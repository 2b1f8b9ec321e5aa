/*
 * List of StorageNodeProfile objects exposed as IStorageNodeProfiles, used by
 * StorageNodeProfilesManager as its registry and for the copies it hands out.
 */
using System;
using System.Collections.Generic;

namespace MiveRel.VirtualVolumes
{
    using System.Linq;
    using System.Security.Cryptography.X509Certificates;

    using MiveRel.VirtualVolumes.Common;
    using MiveRel.VirtualVolumes.Common.Uid;

    internal class StorageNodeProfiles : List<StorageNodeProfile>, IStorageNodeProfiles
    {

        public StorageNodeProfiles()
        {
        }


        public StorageNodeProfiles(List<StorageNodeProfile> profiles) : base(profiles)
        {
        }


        public StorageNodeProfiles(int capacity) : base(capacity)
        {
        }

        /// <summary>
        /// Maps each profile, in list order, to the string returned by its GetDtoRefObject.
        /// </summary>
        internal List<string> GetDtoRefObjects()
        {
            List<string> dtoProfiles = new List<string>(Count);
            dtoProfiles.AddRange(this.Select(nodeProfile => nodeProfile.GetDtoRefObject()));
            return dtoProfiles;
        }


        /// <summary>
        /// Uses the profile's own Equals rather than a Uid comparison.
        /// </summary>
        public bool IsProfileExists(StorageNodeProfile profile)
        {
            return this.FirstOrDefault(profileItem => profileItem.Equals(profile)) != null;
        }
    }
}
