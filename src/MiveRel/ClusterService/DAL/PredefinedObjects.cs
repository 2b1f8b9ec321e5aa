/*
 * Defines built-in capability profiles as static DTO instances with fixed GUID-form Uids. In each
 * profile, every capability's Uid is the name of its ECapabilityType, and every capability carries
 * one constraint that holds one named property. The profiles differ only in which capabilities
 * they include: thick space efficiency alone; that plus image hosting without snapshots; or both
 * of those plus two-way synchronous replication. The using static directive lets the code name the
 * capability enums without the CapabilityConstants prefix.
 */
using System;
using System.Collections.Generic;

using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using static MiveRel.DTO.VirtualVolume.CapabilityConstants;

namespace MiveRel.ClusterService.DAL
{
    /// <summary>
    /// Holds no instance state. Every profile is a static readonly field initialized before first
    /// access, and none refers to another. If one is stored through ClusterCapabilityProfile, only
    /// Name, Description and Capabilities reach the revision row, so the fixed Uid, Status and
    /// StatusDescription do not pass through that mapper.
    /// </summary>
    public class PredefinedObjects
    {
        /// <summary>
        /// readonly fixes only the field reference. The profile, its Capabilities list and the
        /// nested objects stay mutable and are shared by every user of this field, so a change made
        /// in place alters the profile everywhere. All four profiles carry Status 0 and
        /// StatusDescription OK.
        /// </summary>
        public static readonly DtoCapabilityProfile SingleNodeThickProvisioned = new DtoCapabilityProfile
            {
                Uid = "4e19f23a-0a84-486c-a516-df96140c7000",               
                Name = "SingleNodeThickProvisioned",
                Description = "Single Node Thick Provisioned Profile implies creating of MiveRel ImageFile device.",
                Status = 0,
                StatusDescription = "OK",
                
                Capabilities = new List<DtoCapability>
                {
                    new DtoCapability
                     {                        
                        // Using the enum name as Uid gives each capability a predictable key. That
                        // key is unique within a profile only while each capability type appears
                        // once, as it does in all four profiles.
                        CapabilityType = ECapabilityType.eSpaceEfficiency,
                        Uid = ECapabilityType.eSpaceEfficiency.ToString(),

                        CapabilityConstraints = new List<DtoCapabilityConstraint>
                        {
                            new DtoCapabilityConstraint
                            {
                                // Every constraint in these profiles holds exactly one property,
                                // even though the list form would allow more.
                                CapabilityProperties = new List<DtoCapabilityProperty>
                                {
                                    new DtoCapabilityProperty
                                    {
                                        // Name and Value are both enum names turned into strings,
                                        // so the stored text changes if
                                        // ECapabilityProperty.spaceEfficiency or
                                        // ESpaceEfficiency.Thick is renamed.
                                        Name = ECapabilityProperty.spaceEfficiency.ToString(),
                                        Value = ESpaceEfficiency.Thick.ToString()
                                    }
                                }
                            }
                        }
                     },

                    new DtoCapability
                     {                        
                        CapabilityType = ECapabilityType.eImageHosting,
                        Uid = ECapabilityType.eImageHosting.ToString(),

                        CapabilityConstraints = new List<DtoCapabilityConstraint>
                        {
                            new DtoCapabilityConstraint
                            {
                                CapabilityProperties = new List<DtoCapabilityProperty>
                                {
                                    new DtoCapabilityProperty
                                    {
                                        // Value here is a bool rather than a string, so code that
                                        // reads property values meets mixed types across
                                        // capabilities.
                                        Name = ECapabilityProperty.snapshotsSupported.ToString(),
                                        Value = false
                                    }
                                }
                            }
                            
                        }
                     },
                }
            };

        /// <summary>
        /// Has the same space efficiency and image hosting capabilities as
        /// SingleNodeThickProvisioned, plus a replication capability. Its capability set is
        /// identical to SyncReplication2WayThickProvisionProfile; only Uid, Name and Description
        /// differ.
        /// </summary>
        public static readonly DtoCapabilityProfile TwoNodeSyncReplication = new DtoCapabilityProfile
            {
                Uid = "4e19f23a-0a84-486c-a516-df96140c8000",
                Name = "TwoNodeSyncReplication",
                Description = "Two Node Synchronous Replication of Thick Provisioned Device implies creating of MiveRel HA on ImageFile device.",
                Status = 0,
                StatusDescription = "OK",

                Capabilities = new List<DtoCapability>
                {
                    new DtoCapability
                    {                        
                        // Each profile builds its own copies rather than sharing capability
                        // objects, so a change to one definition must be repeated in every profile
                        // that contains it.
                        CapabilityType = ECapabilityType.eSpaceEfficiency,
                        Uid = ECapabilityType.eSpaceEfficiency.ToString(),

                        CapabilityConstraints = new List<DtoCapabilityConstraint>
                        {
                            new DtoCapabilityConstraint
                            {
                                CapabilityProperties = new List<DtoCapabilityProperty>
                                {
                                    new DtoCapabilityProperty
                                    {
                                        Name = ECapabilityProperty.spaceEfficiency.ToString(),
                                        Value = ESpaceEfficiency.Thick.ToString()
                                    }
                                }
                            }
                        }
                    },

                    new DtoCapability
                    {                        
                        CapabilityType = ECapabilityType.eImageHosting,
                        Uid = ECapabilityType.eImageHosting.ToString(),

                        CapabilityConstraints = new List<DtoCapabilityConstraint>
                        {
                            new DtoCapabilityConstraint
                            {
                                CapabilityProperties = new List<DtoCapabilityProperty>
                                {
                                    new DtoCapabilityProperty
                                    {
                                        Name = ECapabilityProperty.snapshotsSupported.ToString(),
                                        Value = false
                                    }
                                }
                            }                            
                        }
                    },

                    new DtoCapability
                    {                                                
                        CapabilityType = ECapabilityType.eReplication,
                        Uid = ECapabilityType.eReplication.ToString(),

                        CapabilityConstraints = new List<DtoCapabilityConstraint>
                        {
                            new DtoCapabilityConstraint
                            {
                                // The only replication property is an int Value, 2 in both
                                // replication profiles.
                                CapabilityProperties = new List<DtoCapabilityProperty>
                                {
                                    new DtoCapabilityProperty
                                    {
                                        // Name is a literal string, unlike the property names
                                        // taken from ECapabilityProperty, so an enum rename does
                                        // not reach it and the compiler cannot catch a
                                        // misspelling.
                                        Name = "syncReplicationWaysCount",
                                        Value = 2
                                    }
                                }
                            }
                        }
                    },
                }
            };

        /// <summary>
        /// The smallest profile, with only the thick space efficiency capability and no image
        /// hosting or replication entry, so looking up either of those capability types in it finds
        /// nothing.
        /// </summary>
        public static readonly DtoCapabilityProfile VmWareThickProvisionProfile = new DtoCapabilityProfile
        {
            Uid = "7508ed62-e4a9-4cf1-9ef9-fb1f07b72bc1",
            Name = "VMware thick profile",
            Description = "VMware thick profile. May be used for Virtual Volumes of Swap type.",
            Status = 0,
            StatusDescription = "OK",

            Capabilities = new List<DtoCapability>
                {
                    new DtoCapability
                     {
                        // Built the same way as the space efficiency entry of every other profile,
                        // with one constraint and one property.
                        CapabilityType = ECapabilityType.eSpaceEfficiency,
                        Uid = ECapabilityType.eSpaceEfficiency.ToString(),

                        CapabilityConstraints = new List<DtoCapabilityConstraint>
                        {
                            new DtoCapabilityConstraint
                            {
                                CapabilityProperties = new List<DtoCapabilityProperty>
                                {
                                    new DtoCapabilityProperty
                                    {
                                        Name = ECapabilityProperty.spaceEfficiency.ToString(),
                                        Value = ESpaceEfficiency.Thick.ToString()
                                    }
                                }
                            }
                        }
                      },
                }
        };

        /// <summary>
        /// Its Uid is written in upper-case hex while the other three use lower case, so any
        /// case-sensitive Uid comparison must match this exact spelling.
        /// </summary>
        public static readonly DtoCapabilityProfile SyncReplication2WayThickProvisionProfile = new DtoCapabilityProfile
        {
            Uid = "791F413B-A89D-4954-ADBA-B8D99BE046C1",
            Name = "2-Way Synchronous Replication Thick Provision Profile",
            Description = "2-Way Synchronous Replication Thick Provision Profile.",
            Status = 0,
            StatusDescription = "OK",

            Capabilities = new List<DtoCapability>
                {
                    new DtoCapability
                    {
                        CapabilityType = ECapabilityType.eSpaceEfficiency,
                        Uid = ECapabilityType.eSpaceEfficiency.ToString(),

                        CapabilityConstraints = new List<DtoCapabilityConstraint>
                        {
                            new DtoCapabilityConstraint
                            {
                                CapabilityProperties = new List<DtoCapabilityProperty>
                                {
                                    new DtoCapabilityProperty
                                    {
                                        Name = ECapabilityProperty.spaceEfficiency.ToString(),
                                        Value = ESpaceEfficiency.Thick.ToString()
                                    }
                                }
                            }
                        }
                    },

                    new DtoCapability
                    {                        
                        CapabilityType = ECapabilityType.eImageHosting,                        
                        
                        Uid = ECapabilityType.eImageHosting.ToString(),

                        CapabilityConstraints = new List<DtoCapabilityConstraint>
                        {
                            new DtoCapabilityConstraint
                            {
                                CapabilityProperties = new List<DtoCapabilityProperty>
                                {
                                    new DtoCapabilityProperty
                                    {
                                        // snapshotsSupported is again a bool false, the same as in
                                        // the two other profiles that include image hosting.
                                        Name = ECapabilityProperty.snapshotsSupported.ToString(),
                                        Value = false
                                    }
                                }
                            }
                            
                        }
                    },

                    new DtoCapability
                    {                        
                        CapabilityType = ECapabilityType.eReplication,
                        Uid = ECapabilityType.eReplication.ToString(),

                        CapabilityConstraints = new List<DtoCapabilityConstraint>
                        {
                            new DtoCapabilityConstraint
                            {
                                // Matches the replication entry of TwoNodeSyncReplication,
                                // including the literal property name and the int value 2.
                                CapabilityProperties = new List<DtoCapabilityProperty>
                                {
                                    new DtoCapabilityProperty
                                    {
                                        Name = "syncReplicationWaysCount",
                                        Value = 2
                                    }
                                }
                            }
                        }
                    },
                }
        };

    }
}
