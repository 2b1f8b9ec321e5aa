using System;

namespace MiveRel.VirtualVolumes
{
    /// <summary>
    /// Flags enum, so members can be combined with bitwise OR; LoadAll is 3, the first two flags
    /// together.
    /// </summary>
    [Flags]
    public enum EStorageNodeProfileContentLoadStrategy
    {
        NoLoad = 0,
        LoadAllNetworkInterfaces = 1,
        LoadAllProtocolEndpoints = 2,
        LoadAllStorageSpaces = 3,
        LoadAll = 3
    }
}
