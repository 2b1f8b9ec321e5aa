using System.Collections.Generic;
using MiveRel.VirtualVolumes.Common.Uid;
using MiveRel.VirtualVolumes.Common;
using MiveRel.VirtualVolumes.Common.PersistStorage;

namespace MiveRel.VirtualVolumes.Capabilities
{
    /// <summary>
    /// Class, that represents list of capability profiles
    /// </summary>
    internal class CapabilityProfiles: List<CapabilityProfile>, ICapabilityProfiles
    {
        #region Constructors

        /// <summary>
        /// Creates new instance of CapabilityProfiles
        /// </summary>
        public CapabilityProfiles()
        {
        }

        /// <summary>
        /// Creates new instance of CapabilityProfiles
        /// </summary>
        public CapabilityProfiles(List<CapabilityProfile> profiles)
            :base(profiles)
        {
        }

        /// <summary>
        /// Creates new instance of CapabilityProfiles
        /// </summary>
        public CapabilityProfiles(int capacity)
            : base(capacity)
        {
        }

        #endregion

        /// <summary>
        /// Explicit implementation that lets the list be enumerated as ICapabilityProfile. Each
        /// profile is yielded through the concrete List enumerator.
        /// </summary>
        IEnumerator<ICapabilityProfile> IEnumerable<ICapabilityProfile>.GetEnumerator()
        {
            // Calls List<CapabilityProfile>.GetEnumerator. Its elements convert to
            // ICapabilityProfile through covariance.
            return GetEnumerator();
        }
    }
}
