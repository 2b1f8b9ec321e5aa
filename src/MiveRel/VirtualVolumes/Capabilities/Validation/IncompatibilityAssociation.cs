/*
 * One entry of the compatibility matrix: two capability types plus an optional condition that,
 * when true, makes them incompatible.
 */
using System;

namespace MiveRel.VirtualVolumes.Capabilities.Validation
{
    public class IncompatibilityAssociation
    {
        public Type CapabilityTypeA
        {
            get;
            set;
        }

        public Type CapabilityTypeB
        {
            get;
            set;
        }

        /// <summary>
        /// A null condition means the two types are always incompatible.
        /// </summary>
        public Func<Capability, Capability, bool> IncompatibilityCondition;
    }
}
