/*
 * Non-generic enumerable of datastores with a count.
 */
namespace MiveRel.VirtualVolumes
{
    public interface IDatastores : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
