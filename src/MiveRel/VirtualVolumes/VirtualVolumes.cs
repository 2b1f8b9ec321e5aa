/*
 * VirtualVolumeMetadata holds one settable object-typed value, and VirtualVolumes is a list of
 * VirtualVolume objects exposed as IVirtualVolumes, with constructors for an empty list, a preset
 * capacity, or a copy of an existing list.
 */
using System.Collections.Generic;
using MiveRel.VirtualVolumes.Common;
using MiveRel.VirtualVolumes.Common.Exceptions;
using MiveRel.VirtualVolumes.Common.Uid;

namespace MiveRel.VirtualVolumes
{
    public class VirtualVolumeMetadata
    {
        public virtual object KeyValueCollection { get; set; }
    }

    internal class VirtualVolumes : List<VirtualVolume>, IVirtualVolumes
    {
        public VirtualVolumes() : 
            base()
        {
        }

        public VirtualVolumes(int capacity) : 
            base(capacity)
        {
        }

        public VirtualVolumes(List<VirtualVolume> volumes) :
            base(volumes)
        {
        }
    }
}
