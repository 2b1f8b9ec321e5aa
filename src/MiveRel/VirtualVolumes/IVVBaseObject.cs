/*
 * Common contract that gives an object its ObjectUid identifier.
 */
using MiveRel.VirtualVolumes.Common.Uid;

namespace MiveRel.VirtualVolumes
{
    public interface IVVBaseObject
    {
        ObjectUid Uid { get; }
    }
}
