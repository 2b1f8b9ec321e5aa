/*
 * Records, by uid, where a bound device of a volume is exposed: the volume, storage node, protocol
 * endpoint, device and LUN id. CreateInstance takes these values from a bound ScsiDevice. The
 * endpoint object is looked up through StorageNodesManager each time it is read rather than kept.
 * VirtualVolumeHandles is the list a volume keeps, with DTO export and removal of handles by
 * device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiveRel.VirtualVolumes.Common.Exceptions;
using MiveRel.VirtualVolumes.Common.Uid;
using MiveRel.VirtualVolumes.Server;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.VirtualVolumes
{
    internal class VirtualVolumeHandle : IVirtualVolumeHandle
    {
        private ObjectUid _uid;
        private ObjectUid _protocolEndpoint;
        private ObjectUid _storageNode;
        private ObjectUid _device;
        private string _lunId;

        private VirtualVolumeHandle(ObjectUid virtualVolume, ObjectUid storageNode, ObjectUid protocolEndpoint, ObjectUid device, string lunId)
        {
            _uid = virtualVolume;
            _lunId = lunId;
            _protocolEndpoint = protocolEndpoint;
            _device = device;
            _storageNode = storageNode;
        }

        /// <summary>
        /// An empty LUN id throws ArgumentException; a missing endpoint or node throws
        /// VirtualVolumeException.
        /// </summary>
        public static VirtualVolumeHandle CreateInstance(VirtualVolume virtualVolume, ScsiDevice device)
        {
            if (virtualVolume == null)
            {
                throw new ArgumentNullException("virtualVolume");
            }

            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            if (string.IsNullOrEmpty(device.LunId))
            {
                throw new ArgumentException(string.Format("Passed device {0} is un-binded.", device.DeviceName));
            }

            if (device.ProtocolEndpoint == null)
            {
                throw new VirtualVolumeException(string.Format("Passed device {0} is un-binded.", device.DeviceName));
            }

            if (device.StorageNode == null)
            {
                throw new VirtualVolumeException(string.Format("Passed device {0} has invalid reference on storage node.", device.DeviceName));
            }

            return new VirtualVolumeHandle(virtualVolume.Uid, device.StorageNode.Uid,
                device.ProtocolEndpoint.Uid, device.Uid, device.LunId);
        }

        public ObjectUid VirtualVolumeUid { get { return _uid; } }

        public string LunId { get { return _lunId; } }

        /// <summary>
        /// Null when the manager does not know the node.
        /// </summary>
        public IProtocolEndpoint ProtocolEndpoint { get {

                return StorageNodesManager.Instance.GetStorageNode(_storageNode)?.GetProtocolEndpoint(_protocolEndpoint); } }

        public ObjectUid Device { get { return _device; } }

        /// <summary>
        /// If the endpoint cannot be resolved, the DTO's endpoint field is null.
        /// </summary>
        public DtoVirtualVolumeHandle GetDtoObject()
        {
            return new DtoVirtualVolumeHandle()
            {
                LunId = _lunId,
                VvolId = _uid.ToString(),
                ProtocolEndpoint = ProtocolEndpoint?.GetDtoObject()
            };
        }
    }

    internal class VirtualVolumeHandles : List<VirtualVolumeHandle>, IVirtualVolumeHandles
    {
        public VirtualVolumeHandles(VirtualVolumeHandles copyInstance) : 
            base(copyInstance)
        {
        }

        public VirtualVolumeHandles(int capacity) :
            base(capacity)
        {

        }

        public VirtualVolumeHandles() :
            base()
        {

        }

        public List<DtoVirtualVolumeHandle> GetDtoObjects()
        {
            return this.Select(x => x.GetDtoObject()).ToList();
        }

        /// <summary>
        /// Removes every handle whose device uid equals the given device's uid; if none match,
        /// nothing changes.
        /// </summary>
        public void CloseDeviceHandle(IScsiDevice forDevice)
        {
            RemoveAll(handle => handle.Device.Equals(forDevice.Uid));
        }
    }
}
