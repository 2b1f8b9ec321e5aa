using System;

namespace MiveRel.VirtualVolumes
{
    /// <summary>
    /// Flags enum, so members can be combined with bitwise OR; LoadAll is 7, the three flags
    /// together.
    /// </summary>
    [Flags]
    public enum EStorageNodeProfileContentLoadStrategy
    {
        NoLoad = 0,
        LoadAllNetworkInterfaces = 1,
        LoadAllProtocolEndpoints = 2,
        LoadAllStorageSpaces = 4,
        LoadAll = 7
    }
}
