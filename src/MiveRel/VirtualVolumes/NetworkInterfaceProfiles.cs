using System;
using System.Collections.Generic;

namespace MiveRel.VirtualVolumes
{
    using System.Linq;
    using MiveRel.DTO.VirtualVolume;

    /// <summary>
    /// Represents collection of network interface profiles. 
    /// </summary>
    internal class NetworkInterfaceProfiles : List<NetworkInterfaceProfile>, INetworkInterfaceProfiles
    {
        /// <summary>
        /// Creates instance of network interface profiles collection.
        /// </summary>

        public NetworkInterfaceProfiles()
        {
        }


        /// <summary>
        /// Creates instance of network interface profiles collection.
        /// </summary>
        /// <param name="numAllocatedProfiles">
        /// Initial capacity of the collection.
        /// </param>
        public NetworkInterfaceProfiles(int numAllocatedProfiles)
            : base(numAllocatedProfiles)
        {
        }


        /// <summary>
        /// Creates instance of network interface profiles collection.
        /// </summary>
        /// <param name="copyProfiles">
        /// Copy profiles.
        /// </param>
        public NetworkInterfaceProfiles(NetworkInterfaceProfiles copyProfiles)
            :base(copyProfiles)
        {
        }


        /// <summary>
        /// Convert instance to data transfer object.
        /// </summary>
        /// <returns>
        /// Data transfer object containing current state.
        /// </returns>
        public List<DtoNetworkInterfaceProfile> GetDtoObjects()
        {
            // Capacity is preset to Count since exactly one transfer object is produced per
            // profile.
            var objectsData = new List<DtoNetworkInterfaceProfile>(Count);
            objectsData.AddRange(this.Select(
                interfaceProfile => interfaceProfile.GetDtoObject()));
            return objectsData;
        }


        /// <summary>
        /// Gets network interface profile by it's uid.
        /// </summary>
        /// <param name="networkInterfaceUid">
        /// Interface UID.
        /// </param>
        /// <returns>
        /// Network interface profile
        /// </returns>
        public NetworkInterfaceProfile GetProfileByUid(string networkInterfaceUid)
        {
            // Returns null when no profile has the given uid.
            return Find(netInterface => netInterface.Uid.Equals(networkInterfaceUid));
        }


        /// <summary>
        /// Get storage node network interface profile.
        /// </summary>
        /// <param name="interfaceUsage">
        /// Network interface usage.
        /// </param>
        /// <returns>
        /// Network interface profile if found; otherwise null.
        /// </returns>
        public INetworkInterfaceProfile GetInterfaceProfile(ENetworkInterfaceUsagePurpose interfaceUsage)
        {
            // Matches flag-wise, so a profile serving several purposes is found for any one of
            // them; the first match in list order wins.
            return Find(
                profile => profile.InterfaceUsagePurpose.HasFlag(interfaceUsage));
        }


        /// <summary>
        /// Explicit interface indexer exposing elements as the read-only interface type.
        /// </summary>
        INetworkInterfaceProfile INetworkInterfaceProfiles.this[int i]
        {
            get
            {
                return this[i];
            }
        }
    }
}
