using System;
using System.Collections.Generic;
using System.Linq;
using MiveRel.ClusterService.Common.PersistStorage;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Capabilities;
using MiveRel.VirtualVolumes.Common.Exceptions;
using MiveRel.VirtualVolumes.Common.PersistStorage;
using MiveRel.VirtualVolumes.Common.Uid;

namespace MiveRel.VirtualVolumes
{
    /// <summary>
    /// Single shared registry of virtual volumes of all datastores, mirrored in persistent storage.
    /// </summary>
    internal sealed class VirtualVolumesManager
    {
        private static readonly object _syncObj = new object();
        private static VirtualVolumesManager _instance = null;

        private VirtualVolumes _volumes = new VirtualVolumes();

        private VirtualVolumesManager()
        {
        }


        /// <summary>
        /// Double-checked creation so that concurrent first callers get the same instance.
        /// </summary>
        public static VirtualVolumesManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncObj)
                    {
                        if (_instance == null)
                        {
                            _instance = new VirtualVolumesManager();
                        }
                    }
                }
                return _instance;
            }
        }


        /// <summary>
        /// Drops all volumes in memory only; persistent storage is not touched.
        /// </summary>
        public void Reset()
        {
            _volumes = new VirtualVolumes();
        }


        public VirtualVolume GetVolume(string volumeUid)
        {
            return _volumes.FirstOrDefault(volume => volume.Uid.Equals(volumeUid));
        }


        /// <summary>
        /// Volumes attached to the given datastore, in registry order.
        /// </summary>
        public List<VirtualVolume> GetVolumes(Datastore datastore)
        {
            return _volumes.Where(volume => volume.DatastoreUid != null && volume.DatastoreUid.Equals(datastore.Uid)).ToList();
        }


        /// <summary>
        /// The devices are created first; the volume is registered and saved only when that
        /// succeeded.
        /// </summary>
        public VirtualVolume CreateVirtualVolume(VVolObjectUid dataStoreUid, string name, long size,
            ICapabilityProfile profile, IStorageNodesProvider storageNodesProvider)
        {
            VirtualVolume volume = VirtualVolume.CreateInstance(dataStoreUid, name, size, profile, storageNodesProvider);

            RegisterVolume(volume);
            OnVolumeAdded(volume);
            return volume;
        }


        /// <summary>
        /// Returns false when the volume is not registered. The volume deletes its devices and its
        /// stored record itself, then it leaves the registry.
        /// </summary>
        public bool DeleteVolume(VirtualVolume volume, bool forceDelete)
        {
            if (volume == null || !_volumes.Contains(volume))
            {
                return false;
            }

            volume.Delete(forceDelete);
            return _volumes.Remove(volume);
        }


        public VirtualVolume UpdateObject(DtoVirtualVolume objectData)
        {
            if (objectData == null)
            {
                throw new ArgumentNullException("objectData",
                    "Parameter is mandatory and cannot be null or empty");
            }

            VirtualVolume volume = GetVolume(objectData.Uid);
            if (volume == null)
            {
                throw new VVolObjectNotFoundException(objectData.Uid);
            }

            volume.LoadState(objectData);
            return volume;
        }


        /// <summary>
        /// Builds into a separate list and swaps it in at the end, so a failure while loading keeps
        /// the previous registry intact.
        /// </summary>
        public void LoadState(IPersistStorage storage)
        {
            List<DtoVirtualVolume> volumesData = storage.LoadObjects<DtoVirtualVolume>();
            VirtualVolumes loadedVolumes = new VirtualVolumes(volumesData.Count);

            foreach (DtoVirtualVolume volumeData in volumesData)
            {
                VirtualVolume volume = new VirtualVolume();
                volume.LoadState(volumeData, storage);
                loadedVolumes.Add(volume);
            }

            _volumes = loadedVolumes;
        }


        private void RegisterVolume(VirtualVolume newVolume)
        {
            _volumes.Add(newVolume);
        }


        private void OnVolumeAdded(VirtualVolume addedVolume)
        {
            addedVolume.SaveState(PersistStorageManager.Instance.GetStorage());
        }
    }
}
