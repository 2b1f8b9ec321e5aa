/*
 * Volume bind states, usage scenarios from Undefined at zero to Memory at four, and the volume
 * contract. A volume has a name, size, bind state and datastore; Bind and GetHandles both return a
 * handle collection, and Unbind returns nothing.
 */
using System;
using System.Collections.Concurrent;
using MiveRel.ClusterService.Common.PersistStorage;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Common;
using MiveRel.VirtualVolumes.Common.PersistStorage;
using MiveRel.VirtualVolumes.Common.Uid;

namespace MiveRel.VirtualVolumes
{
    public enum EVirtualVolumeState
    {
        VirtualVolumeNonBinded = 0,
        VirtualVolumeBinded = 1
    }
    public enum EVirtualVolumeUsageScenario
    {
        Undefined = 0,
        Config = 1,
        Data = 2,
        Swap = 3,
        Memory = 4,
    }


    public interface IVirtualVolume: IVVBaseObject
    {
        string Name { get; }
        long Size { get; }
        EVirtualVolumeState State { get; }
        
        IDatastore DataStore { get; }

        IVirtualVolumeHandles Bind();

        void Unbind();
        IVirtualVolumeHandles GetHandles();

        DtoVirtualVolume GetDtoObject();
    }
}
