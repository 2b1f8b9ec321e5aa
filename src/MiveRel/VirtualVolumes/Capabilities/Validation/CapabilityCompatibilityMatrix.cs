/*
 * Decides whether capabilities may coexist, using a static table of incompatible type pairs that
 * each carry an optional condition on their parameters. Capabilities.AddCapability consults it
 * before adding to a collection, and the collection overload checks the new capability against
 * every held one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiveRel.VirtualVolumes.Capabilities;
using MiveRel.VirtualVolumes.Capabilities.Validation;
using MiveRel.VirtualVolumes.Common.Parameters;

namespace MiveRel.VirtualVolumes.Capabilities.Validation
{
    public class CapabilityCompatibilityMatrix
    {
        /// <summary>
        /// Pairs are matched by exact runtime type. For example, thick space efficiency is rejected
        /// alongside supported snapshots, and supported snapshots are rejected alongside a RAM
        /// drive type.
        /// </summary>
        static private readonly List<IncompatibilityAssociation> IncompatibilityAssociations = new List<IncompatibilityAssociation>()
        {
			new IncompatibilityAssociation()
			{
				CapabilityTypeA = typeof(CapabilitySpaceEfficiency),
				CapabilityTypeB = typeof(CapabilitySnapshots),
				IncompatibilityCondition = (capabilityA, capabilityB) => CheckForUnwantedParameters(capabilityA, capabilityB, new Parameter("spaceEfficiency", MiveRel.DTO.VirtualVolume.CapabilityConstants.ESpaceEfficiency.Thick), new Parameter("snapshotsSupported", true))
			},
			new IncompatibilityAssociation()
			{
				CapabilityTypeA = typeof(CapabilitySnapshots),
				CapabilityTypeB = typeof(CapabilityDriveType),
				IncompatibilityCondition = (capabilityA, capabilityB) => CheckForUnwantedParameters(capabilityA, capabilityB, new Parameter("snapshotsSupported", true), new Parameter("driveType", EDriveType.Ram))
			}
        };

        public static bool IsCompatible(Capability capabilityA, Capability capabilityB)
        {
            // Both filters accept either side, so the order of the pair does not matter. For
            // example, (Snapshots, SpaceEfficiency) still selects the first entry.
            List<IncompatibilityAssociation> incompatibilitiesBetweenCapabilities = IncompatibilityAssociations.Where(incompatibility => incompatibility.CapabilityTypeA == capabilityA.GetType() || incompatibility.CapabilityTypeB == capabilityA.GetType()).Where(incompatibility => incompatibility.CapabilityTypeA == capabilityB.GetType() || incompatibility.CapabilityTypeB == capabilityB.GetType()).ToList();
            foreach (IncompatibilityAssociation incompatibilityInstance in incompatibilitiesBetweenCapabilities)
            {
                if (incompatibilityInstance.IncompatibilityCondition != null)
                {
                    if (incompatibilityInstance.IncompatibilityCondition(capabilityA, capabilityB))
                    {
                        return false;
                    }
                }
                else
                {
                    // An entry without a condition makes the pair incompatible in every case.
                    return false;
                }
            }

            return true;
        }

        public static bool IsCompatible(Capability capabilityA, IEnumerable<Capability> capabilities)
        {
            // Returns false as soon as any held capability conflicts with the new one, and an
            // empty collection counts as compatible.
            if (capabilities.Any(capability => !CapabilityCompatibilityMatrix.IsCompatible(capability, capabilityA)))
            {
                return false;
            }

            return true;
        }

        private static bool CheckForUnwantedParameters(Capability capabilityA, Capability capabilityB, Parameter unwantedParamA, Parameter unwantedParamB)
        {
			// Looks only at each capability's first constraint, and both sides must hold a
			// property equal to either unwanted parameter. For example, spaceEfficiency = Thick on
			// one side and snapshotsSupported = true on the other gives true, so the pair is
			// incompatible.
			bool capabilityAHasUnwantedParameters = capabilityA.PropertyValues[0].Properties.Any(parameter => parameter.Equals(unwantedParamA) || parameter.Equals(unwantedParamB));
            bool capabilityBHasUnwantedParameters = capabilityB.PropertyValues[0].Properties.Any(parameter => parameter.Equals(unwantedParamA) || parameter.Equals(unwantedParamB));

            return capabilityAHasUnwantedParameters && capabilityBHasUnwantedParameters;
        }
    }
}
