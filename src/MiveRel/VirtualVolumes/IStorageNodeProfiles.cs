/*
 * Counted collection with plain, non-generic enumeration, so items come out as object.
 */
namespace MiveRel.VirtualVolumes
{
    public interface IStorageNodeProfiles : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
