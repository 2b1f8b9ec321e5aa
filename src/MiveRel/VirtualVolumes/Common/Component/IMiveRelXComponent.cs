using MiveRelXLib;

namespace MiveRel.VirtualVolumes.Common.Component
{
    /// <summary>
    /// Adds a way to make a fresh Parameters object on top of IMiveRelX.
    /// </summary>
    public interface IMiveRelXComponent : IMiveRelX
    {
        MiveRelXLib.Parameters CreateNewParameters();
    }
}
