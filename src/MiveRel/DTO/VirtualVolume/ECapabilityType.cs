namespace MiveRel.DTO.VirtualVolume
{
    /// <summary>
    /// Explicit numeric values are the serialized form, so renumbering an existing member changes
    /// its meaning on the wire; zero marks an unset kind.
    /// </summary>
    public enum ECapabilityType
    {
        Undefined = 0,
        SpaceEfficiency = 1,
        DriveType = 2,
        Snapshots = 3,
        L1Cache = 4,
        L2Cache = 5,
        AsyncReplication = 6,
        SyncReplication = 7,
        Replication = 8,
        Deduplication = 9,
        ReplicationPreferSingleDomain = 10,

        // Other names of the kinds above, used by the predefined profiles and the capability code.
        eSpaceEfficiency = SpaceEfficiency,
        eImageHosting = Snapshots,
        eReplication = Replication,
        CacheL1 = L1Cache,
        CacheL2 = L2Cache,
        PerformanceRead = L1Cache,
        PerformanceReadRedundant = L2Cache,
        SynchronousReplication = SyncReplication,
    }
}
