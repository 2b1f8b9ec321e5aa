/*
 * Defines the fixed set of supported capabilities, each with its property descriptors, default
 * values and value constraints, and answers lookups on that set by capability type or by uid
 * string. The set is a static dictionary built once when the type initializes, and every lookup
 * returns the same shared descriptor objects. Creating a capability instance first checks that the
 * type is in the dictionary and then passes the caller's constraint values unchanged to
 * Capability.CreateInstance. The string overload first resolves the uid to a descriptor and then
 * follows the same path through its CapabilityType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Capabilities.Constraints;
using MiveRel.VirtualVolumes.Capabilities.Properties;
using MiveRel.VirtualVolumes.Capabilities.Properties.Types;
using MiveRel.VirtualVolumes.Common.Uid;

namespace MiveRel.VirtualVolumes.Capabilities
{
    /// <summary>
    /// Provides descriptors of supported capabilities
    /// </summary>
    internal static class CapabilityDescriptorsProvider
    {
        private const String DefaultHint = "";
        private const Boolean DefaultHintPresence = false;
        //Replication
        private const Int64 AsyncReplicationDefaultWaysCount = 1;
        /// <summary>
        /// Synchronous replication uses this default of 2 both as its default value and as the
        /// lower bound of its allowed range, with ReplicationMaxWaysCount (3) as the upper bound,
        /// so the declared range covers 2 to 3.
        /// </summary>
        private const Int64 ReplicationDefaultWaysCount = 2;
        /// <summary>
        /// Asynchronous replication passes this value as both range bounds, so its range covers
        /// only 1, which equals AsyncReplicationDefaultWaysCount.
        /// </summary>
        private const Int64 ReplicationMinWaysCount = 1;
        private const Int64 ReplicationMaxWaysCount = 3;
        //Cache
        private const Int64 L2CacheSizeMinValue = 16;
        /// <summary>
        /// Both cache levels use the same numbers, 16 to 128 with a default of 16. The property
        /// uids end in "SizeMB", so these are the sizes in megabytes, and each default sits at the
        /// lower bound.
        /// </summary>
        private const Int64 L2CacheSizeMaxValue = 128;
        private const Int64 L2CacheSizeDefValue = 16;
        private const Int64 L1CacheSizeMinValue = 16;
        private const Int64 L1CacheSizeMaxValue = 128;
        private const Int64 L1CacheSizeDefValue = 16;
        //Deduplication
        private const Boolean DeduplicationDefValue = false;
        //Snapshots
        private const Boolean SnapshotsEnableDefValue = false;
        //DriveType
        private const EDriveType DriveTypeDefValue = EDriveType.Sata;
        //SpaceEfficiency
        private const DTO.VirtualVolume.CapabilityConstants.ESpaceEfficiency SpaceEfficiencyDefValue = DTO.VirtualVolume.CapabilityConstants.ESpaceEfficiency.ThinProvisioning;
        //CacheL1
        private const ECacheMode L1CacheModeDefValue = ECacheMode.WriteBack;
        //CacheL2
        private const ECacheMode L2CacheModeDefValue = ECacheMode.WriteThrough;

        /// <summary>
        /// Each key equals the CapabilityType passed to its own descriptor, so the
        /// type-to-descriptor lookup and descriptor.CapabilityType always agree. Descriptor uids
        /// differ from the enum names: Replication is "syncReplication" and L1Cache is "cacheL1".
        /// The DriveType and SpaceEfficiency descriptors each reuse their uid text for their single
        /// property. Lookup by uid scans only descriptors, never properties, so the shared text
        /// cannot match twice. The Deduplication and Snapshots Boolean properties use the
        /// constructor form that takes no constraint list.
        /// </summary>
        private static readonly Dictionary<ECapabilityType, CapabilityDescriptor> _supportedCapabilities = new Dictionary<ECapabilityType, CapabilityDescriptor>
                {
                    //AsyncReplication
                    {
                        ECapabilityType.AsyncReplication,
                        new CapabilityDescriptor(ECapabilityType.AsyncReplication,
                        new CapabilityUid("asyncReplication"),
                        "asyncReplication", 
                        "Specifies Asynchronous Replication ability",
                        new List<ICapabilityPropertyDescriptor>
                        {
                            // ReSharper disable once RedundantBaseQualifier
                            new CapabilityPropertyDescriptor<Int64>(new CapabilityUid("asyncReplicationWaysCount"), 
                                "asyncReplicationWaysCount", 
                                "Specifies Replication ways count", 
                                false, false, AsyncReplicationDefaultWaysCount, DefaultHint,
                                new List<Properties.Types.ICapabilityPropertyConstraint>
                                {
                                    RangeType.CreateNumberRangeInstance(ReplicationMinWaysCount, ReplicationMinWaysCount)
                                })     
                        })
                    },
                    //Replication
                    {
                        ECapabilityType.Replication,
                        new CapabilityDescriptor(ECapabilityType.Replication,
                        new CapabilityUid("syncReplication"),
                        "syncReplication", 
                        "Synchronous replication capability",
                        new List<ICapabilityPropertyDescriptor>
                        {
                            // ReSharper disable once RedundantBaseQualifier
                            new CapabilityPropertyDescriptor<Int64>(new CapabilityUid("syncReplicationWaysCount"), 
                                "syncReplicationWaysCount", 
                                "Specifies Replication ways count", 
                                false, false, ReplicationDefaultWaysCount, DefaultHint,
                                new List<Properties.Types.ICapabilityPropertyConstraint>
                                {
                                    RangeType.CreateNumberRangeInstance(ReplicationDefaultWaysCount, ReplicationMaxWaysCount)
                                })     
                        })
                    },
                    //CacheL1
                    {
                        ECapabilityType.L1Cache,
                        new CapabilityDescriptor(ECapabilityType.L1Cache,
                        new CapabilityUid("cacheL1"),
                        "cacheL1", "Cache L1 capability",
                        new List<ICapabilityPropertyDescriptor>
                        {
                            new CapabilityPropertyDescriptor<ECacheMode>(new CapabilityUid("cacheL1Mode"),
                                "cacheL1Mode", "Specifies mode of cache",
                                false, false, L1CacheModeDefValue, DefaultHint,
                                new List<Properties.Types.ICapabilityPropertyConstraint>
                                {
                                    DiscreteSetType.CreateDiscreteSetEnumInstance(ECacheMode.None)
                                }),
                            new CapabilityPropertyDescriptor<Int64>(new CapabilityUid("cacheL1SizeMB"),
                                "cacheL1SizeMB",
                                "Specifies size of cache",
                                false, false, L1CacheSizeDefValue, DefaultHint,
                                new List<Properties.Types.ICapabilityPropertyConstraint>
                                {
                                    RangeType.CreateNumberRangeInstance(L1CacheSizeMinValue,L1CacheSizeMaxValue)
                                })
                        })
                    },
                    //CacheL2
                    {
                        ECapabilityType.L2Cache,
                        new CapabilityDescriptor(ECapabilityType.L2Cache,
                        new CapabilityUid("cacheL2"),
                        "cacheL2", "Cache L2 capability",
                        new List<ICapabilityPropertyDescriptor>
                        {
                            new CapabilityPropertyDescriptor<ECacheMode>(new CapabilityUid("cacheL2Mode"),
                                "cacheL2Mode", "Specifies mode of cache",
                                false, false, L2CacheModeDefValue, DefaultHint,
                                new List<Properties.Types.ICapabilityPropertyConstraint>
                                {
                                    DiscreteSetType.CreateDiscreteSetEnumInstance(ECacheMode.None)
                                }),
                            new CapabilityPropertyDescriptor<Int64>(new CapabilityUid("cacheL2SizeMB"),
                                "cacheL2SizeMB",
                                "Specifies size of cache",
                                false, false, L2CacheSizeDefValue, DefaultHint,
                                new List<Properties.Types.ICapabilityPropertyConstraint>
                                {
                                    RangeType.CreateNumberRangeInstance(L2CacheSizeMinValue,L2CacheSizeMaxValue)
                                })
                        })
                    },
                    {
                        ECapabilityType.Deduplication,
                        new CapabilityDescriptor(ECapabilityType.Deduplication,
                        new CapabilityUid("deduplication"),
                        "deduplication", "Deduplication capability",
                        new List<ICapabilityPropertyDescriptor>
                            {
                                // ReSharper disable once RedundantBaseQualifier
                                new CapabilityPropertyDescriptor<Boolean>(
                                new CapabilityUid("deduplicationEnabled"), 
                                "deduplicationEnabled", 
                                "Determines if deduplication is enabled", false, false, DeduplicationDefValue, DefaultHint)
                            })
                    },
                    //Drive Type
                    {
                        ECapabilityType.DriveType,
                        new CapabilityDescriptor(ECapabilityType.DriveType,
                        new CapabilityUid("driveType"),
                        "driveType",
                        "Type of the datastore drive capability",
                        new List<ICapabilityPropertyDescriptor>
                        {
                            // ReSharper disable once RedundantBaseQualifier
                            new CapabilityPropertyDescriptor<EDriveType>(
                            new CapabilityUid("driveType"), 
                            "driveType", 
                            "Specifies a type of drive that hosts a datastore", 
                            false, false, DriveTypeDefValue, DefaultHint,
                            new List<Properties.Types.ICapabilityPropertyConstraint>()
                            {
                                SetType.CreateSetEnumInstance(DriveTypeDefValue)
                            })
                        })
                    },
                    {
                        ECapabilityType.Snapshots,
                        new CapabilityDescriptor(ECapabilityType.Snapshots,
                        new CapabilityUid("snapshots"),
                        "snapshots", "Snapshots capability",
                        new List<ICapabilityPropertyDescriptor>
                        {
                            // ReSharper disable once RedundantBaseQualifier
                            new CapabilityPropertyDescriptor<Boolean>(
                            new CapabilityUid("snapshotsSupported"), 
                            "snapshotsSupported", 
                            "Determines if snapshots supported by the volume",
                            false, false, SnapshotsEnableDefValue, DefaultHint)
                        })
                    },
                    {
                        ECapabilityType.SpaceEfficiency,
                        new CapabilityDescriptor(ECapabilityType.SpaceEfficiency,
                        new CapabilityUid("spaceEfficiency"),
                        "spaceEfficiency",
                        "SpaceEfficiency capability",
                        new List<ICapabilityPropertyDescriptor>
                        {
                            // ReSharper disable once RedundantBaseQualifier
                            new CapabilityPropertyDescriptor<DTO.VirtualVolume.CapabilityConstants.ESpaceEfficiency>(
                                new CapabilityUid("spaceEfficiency"),
                                "spaceEfficiency",
                                "Determines volume provision type", 
                                false, false, SpaceEfficiencyDefValue, DefaultHint,
                                new List<Properties.Types.ICapabilityPropertyConstraint>
                            {
                                DiscreteSetType.CreateDiscreteSetEnumInstance(DTO.VirtualVolume.CapabilityConstants.ESpaceEfficiency.ThinProvisioning)
                            })
                        })
                    }
                };

        #region Public Methods

        /// <summary>
        /// Creates instance of provided capability
        /// </summary>
        /// <param name="descriptorUid">Capability descriptor uid</param>
        /// <param name="constraintValues">List of properties values to be applied to the created Capability</param>
        /// <returns>Capability instance</returns>
        public static Capability CreateCapabilityInstance(String descriptorUid, List<CapabilityConstraint> constraintValues = null)
        {
            // The uid string is resolved by a linear scan over the descriptors and not by a
            // dictionary key, because the dictionary is keyed by type.
            var descriptor = GetCapabilityDescriptor(descriptorUid);

            if (descriptor == null)
            {
                // An unknown uid raises KeyNotFoundException naming that uid, whereas
                // GetCapabilityDescriptor(String) on its own returns null.
                throw new KeyNotFoundException(String.Format("Capability with uid {0} not supported!", descriptorUid));
            }

            // Dispatches to the type overload. Its membership check always passes here, because
            // the descriptor came from the dictionary's own values and each value's type is its
            // key.
            return CreateCapabilityInstance(descriptor.CapabilityType, constraintValues);
        }

        /// <summary>
        /// Creates instance of provided capability
        /// </summary>
        /// <param name="capabilityType">Capability type</param>
        /// <param name="constraintValues">List of properties values to be applied to the created Capability</param>
        /// <returns>Capability instance</returns>
        public static Capability CreateCapabilityInstance(ECapabilityType capabilityType, List<CapabilityConstraint> constraintValues = null)
        {
            // An unsupported type throws before Capability.CreateInstance runs. A null
            // constraintValues, which is the default, is passed on as-is.
            if (!_supportedCapabilities.ContainsKey(capabilityType))
            {
                throw new KeyNotFoundException(String.Format("Capability type {0} not supported!", capabilityType.ToString()));
            }

            // No check against the property ranges, sets or defaults in the table is made here;
            // the constraint values go straight to Capability.CreateInstance.
            return Capability.CreateInstance(capabilityType, constraintValues);
        }

        
        /// <summary>
        /// Returns capability descriptor
        /// </summary>
        /// <param name="descriptorUid">Capability descriptor uid</param>
        /// <returns>Capability descriptor</returns>
        public static CapabilityDescriptor GetCapabilityDescriptor(String descriptorUid)
        {
            // FirstOrDefault returns null when no descriptor matches, and a match depends on how
            // ObjectUid.Equals compares itself with a String. The texts held by the descriptors
            // are those listed in the table, such as "syncReplication" or "cacheL2".
            return _supportedCapabilities.Values.FirstOrDefault(capability => capability.Uid.Equals(descriptorUid));
        }

        /// <summary>
        /// Returns capability descriptor
        /// </summary>
        /// <param name="capabilityType">Capability descriptor type</param>
        /// <returns>Capability descriptor</returns>
        public static CapabilityDescriptor GetCapabilityDescriptor(ECapabilityType capabilityType)
        {
            // Unlike the uid overload, an unknown type throws KeyNotFoundException instead of
            // returning null.
            if (!_supportedCapabilities.ContainsKey(capabilityType))
            {
                throw new KeyNotFoundException(String.Format("Capability type {0} not supported!", capabilityType.ToString()));
            }
            // Returns the shared descriptor instance from the table, not a copy.
            return _supportedCapabilities[capabilityType];
        }

        /// <summary>
        /// Returns list of descriptors of supported capabilities
        /// </summary>
        /// <returns>List of descriptors</returns>
        public static List<CapabilityDescriptor> GetCapabilities()
        {
            // ToList creates a new list on each call, so callers may change the list freely, but
            // the descriptors in it are the shared instances. The order follows the dictionary's
            // enumeration, which Dictionary does not define by contract.
            return _supportedCapabilities.Values.ToList();
        }
#endregion

    }
}
