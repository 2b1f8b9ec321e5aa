/*
 * Exposes a capability profile DTO to WMI as MIVEREL_ClusterCapabilityProfile. Name and
 * Description pass straight through, while Capabilities walks the profile's nested capabilities,
 * constraints and properties and flattens them into one string array.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Management.Instrumentation;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.ClusterService.Plugins.WMI
{
    [ManagementEntity(Name = "MIVEREL_ClusterCapabilityProfile")]
    public class MIVEREL_ClusterCapabilityProfile : WMI_MIVEREL_GenericObject<DtoCapabilityProfile>
    {
        [ManagementKey]
        public string ID => this.InstanceID;

        public MIVEREL_ClusterCapabilityProfile(DtoCapabilityProfile dataObject)
            : base(dataObject)
        {

        }

        public MIVEREL_ClusterCapabilityProfile()
            : base()
        {

        }

        [ManagementProbe()]
        public string Name => this.entityData.Name;
        [ManagementProbe()]
        public string Description => this.entityData.Description;

        /// <summary>
        /// Builds a new array on each read, in nesting order; a profile with no capabilities, or
        /// none holding properties, yields an empty array.
        /// </summary>
        [ManagementProbe()]
        public string[] Capabilities
        {
            get
            {
                List<string> capabilityNames = new List<string>();

                foreach (DtoCapability capability in this.entityData.Capabilities)
                {
                    foreach (DtoCapabilityConstraint capabilityConstraint in capability.CapabilityConstraints)
                    {
                        foreach (DtoCapabilityProperty capabilityProperty in capabilityConstraint.CapabilityProperties)
                        {
                            // A property named Replication with value Async becomes the entry
                            // "Replication = Async".
                            capabilityNames.Add(capabilityProperty.Name + " = " + capabilityProperty.Value);
                        }
                    }
                }
                return capabilityNames.ToArray();
            }
    }
    }
}
