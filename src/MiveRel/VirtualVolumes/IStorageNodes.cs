/*
 * Non-generic enumerable of storage nodes with a count.
 */
namespace MiveRel.VirtualVolumes
{
    public interface IStorageNodes : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
