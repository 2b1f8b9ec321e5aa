/*
 * Represents one virtual volume backed by SCSI devices on storage nodes, together with its
 * datastore, capability profile, storage node profiles and the handles that exist while it is
 * bound. CreateInstance checks its arguments, builds device settings from the capability profile,
 * has the creator for that device type make the devices, and builds the volume, which takes its
 * uid and serial from the first device. Bind binds each device on the first endpoint of its node's
 * profile and records handles; Unbind closes them and unbinds the endpoints unless the profile has
 * Replication. LoadState rebuilds the volume from a DtoVirtualVolume. Delete unbinds, detaches,
 * deletes the devices on their nodes and removes the saved record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiveRel.VirtualVolumes.Capabilities;
using MiveRel.VirtualVolumes.Common;
using MiveRel.VirtualVolumes.Common.Exceptions;
using MiveRel.VirtualVolumes.Common.PersistStorage;
using MiveRel.VirtualVolumes.Common.Uid;
using MiveRel.VirtualVolumes.DeviceCreation;
using MiveRel.VirtualVolumes.Server;
using MiveRel.VirtualVolumes.Settings;
using MiveRel.ClusterService.Common.PersistStorage;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using MiveRel.Utils.Log;

namespace MiveRel.VirtualVolumes
{
    internal class VirtualVolume : VVolStateObject, IVirtualVolume
    {
        private static ILogger Logger { get { return VirtualVolumesComponent.Logger; } }

        /// <summary>
        /// Initial list capacities only; they do not limit how many entries the lists can hold.
        /// </summary>
        private const int DefNumberOfStorageNodeProfiles = 3;
        private const int DefNumberOfVolumeHandles = 2;

        private VirtualVolumeUid _uid;
        /// <summary>
        /// Bound or not bound; separate from the object state kept through SetState.
        /// </summary>
        private EVirtualVolumeState _state;
        private VVolObjectUid _dataStoreUid;
        private ObjectUid _capabilityProfileUid;
        private string _name;
        private string _serialId;
        private long _size;
        private ScsiDevices _devices;
        private StorageNodeProfiles _nodeProfiles = new StorageNodeProfiles(DefNumberOfStorageNodeProfiles);
        /// <summary>
        /// OnVolumeAttached treats the volume as bound whenever this list is non-empty.
        /// </summary>
        private VirtualVolumeHandles _handles = new VirtualVolumeHandles(DefNumberOfVolumeHandles);

        /// <summary>
        /// Leaves the volume empty for LoadState to fill.
        /// </summary>
        internal VirtualVolume()
        {
        }

        /// <summary>
        /// Node profiles are gathered from the devices before the uid and serial are read from
        /// devices[0], so at least one device is needed. With no handles yet, OnVolumeAttached
        /// leaves the volume Active and not bound.
        /// </summary>
        private VirtualVolume(VVolObjectUid dataStoreUid,
                               string name, long size,
                               ScsiDevices devices,
                               IStorageNodesProvider storageNodesProvider, ObjectUid capabilityProfileUid)
        {
            _name = name;
            _size = size;
            _devices = devices;
            _dataStoreUid = dataStoreUid;
            _capabilityProfileUid = capabilityProfileUid;

            UpdateStorageNodeProfiles(_devices, storageNodesProvider);

            _uid = new VirtualVolumeUid(devices[0]);
            _serialId = devices[0].Eui64Id;

            OnVolumeAttached();
        }

        public static VirtualVolume CreateInstance(VVolObjectUid dataStoreUid,
                               string name, long size,
                               ICapabilityProfile profile,
                               IStorageNodesProvider storageNodesProvider)
        {
            if (dataStoreUid == null)
            {
                throw new ArgumentNullException("dataStoreUid", "Parameter is mandatory and cannot be null or empty");
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name", "Parameter is mandatory and cannot be null or empty");
            }

            // A size of 0 throws ArgumentOutOfRangeException.
            if (size == 0)
            {
                throw new ArgumentOutOfRangeException("size", "Volume size must be greater 0!");
            }

            if (storageNodesProvider == null)
            {
                throw new ArgumentNullException("storageNodesProvider", "Parameter is mandatory and cannot be null or empty");
            }

            if (profile == null)
            {
                throw new ArgumentNullException("profile", "Parameter is mandatory and cannot be null or empty");
            }

            // The settings come from the capability profile, with size and name then overwritten;
            // the settings' device type picks the creator.
            DeviceSettings settings = DeviceSettingsFactory.CreateSettings(profile);
            settings.VolumeSize = size;
            settings.VolumeName = name;

            ScsiDevices devices = DeviceCreatorFactory.GetCreator(settings.DeviceType).Create(settings, profile, storageNodesProvider);

            return new VirtualVolume(dataStoreUid, name, size, devices, storageNodesProvider, profile.Uid);
        }

        public ObjectUid Uid {
            get { return _uid; }
        }

        public string Name {
            get { return _name; }
        }

        public long Size {
            get { return _size; }
        }

        public EVirtualVolumeState State {
            get { return _state; }
        }

        public string SerialId {
            get { return _serialId; }
        }

        /// <summary>
        /// Looked up again on every read; returns null once Delete has cleared the datastore uid.
        /// </summary>
        public IDatastore DataStore
        {
            get
            {
                if (_dataStoreUid == null)
                {
                    return null;
                }
                else
                {
                    return DatastoresManager.Instance.GetDatastore(_dataStoreUid);
                }               
            }
        }

        /// <summary>
        /// A bound volume returns a copy of its current handles without binding again. Otherwise
        /// handles are gathered in a local list and added to _handles only after every device has
        /// bound, so a failure midway leaves _handles unchanged, although earlier Bind calls are
        /// not undone here.
        /// </summary>
        public virtual IVirtualVolumeHandles Bind()
        {
            TestIfVolumeValid();

            if (_state == EVirtualVolumeState.VirtualVolumeBinded)
            {
                return GetHandles();
            }

            var handles = new VirtualVolumeHandles(_devices.Count);
            foreach (var device in _devices)
            {
                ProvideProtocolEndpoint(device).Bind(device);

                // CreateInstance needs the device to have a LUN id, an endpoint and a node, which
                // the Bind call above is relied on to supply.
                VirtualVolumeHandle handle = VirtualVolumeHandle.CreateInstance(this, device);
                handles.Add(handle);

            }

            _handles.AddRange(handles);

            OnVolumeBinded();

            return handles;
        }

        /// <summary>
        /// Throws if the volume is not bound, has no capability profile uid, or its profile cannot
        /// be found. Devices without an endpoint keep their handles, and the new state is not
        /// persisted here.
        /// </summary>
        public virtual void Unbind()
        {
            TestIfVolumeValid();

            if (_state != EVirtualVolumeState.VirtualVolumeBinded)
            {
                throw new InvalidOperationException("Volume object is already unbinded");
            }

            if (_capabilityProfileUid == null)
            {
                throw new VVolObjectInvalidState("Volume object's Capability Profile is not set");
            }

            CapabilityProfile capabilityProfile = CapabilityProfilesManager.Instance.GetProfile(_capabilityProfileUid);

            if (capabilityProfile == null)
            {
                throw new VVolObjectInvalidState("Volume object's Capability Profile is invalid");
            }

            foreach (ScsiDevice device in _devices)
            {
                IProtocolEndpoint pe = device.ProtocolEndpoint;

                if (pe != null)
                {
                    _handles.CloseDeviceHandle(device);

                    // With Replication present, the handle is dropped but the device stays bound
                    // on its endpoint.
                    if (capabilityProfile.GetCapability(ECapabilityType.Replication) == null)
                    {
                        pe.Unbind(device);
                    }
                }
            }

            OnVolumeUnBinded();
        }

        /// <summary>
        /// A new list holding the same handle objects, so callers cannot change _handles through
        /// it.
        /// </summary>
        public IVirtualVolumeHandles GetHandles()
        {
            return new VirtualVolumeHandles(_handles);
        }

        /// <summary>
        /// Handles are not written; LoadState rebuilds them from the devices' LUN ids.
        /// </summary>
        public DtoVirtualVolume GetDtoObject()
        {
            DtoVirtualVolume instance = new DtoVirtualVolume();
            instance.Uid = _uid.ToString();
            instance.DatastoreUid = _dataStoreUid.ToString();
            instance.Name = _name;
            instance.Size = _size;
            instance.SerialId = _serialId;
            instance.Devices = _devices.GetDtoRefObjects();
            instance.StorageNodeProfiles = _nodeProfiles.GetDtoRefObjects();
            instance.CapabilityProfileUid = _capabilityProfileUid?.ToString();

            return instance;
        }

        public void SaveState(IPersistStorage storage)
        {
            storage.SaveObject(GetDtoObject());
        }

        private void DeleteFromStorage()
        {
            PersistStorageManager.Instance.GetStorage().RemoveObject(Uid.ToString());
        }

        /// <summary>
        /// Scalar fields are always overwritten, but devices and node profiles are loaded only
        /// while their lists are empty, so a second call keeps the first collections.
        /// </summary>
        public void LoadState(DtoBase objectState, IPersistStorage storage = null)
        {
            DtoVirtualVolume dto = objectState as DtoVirtualVolume;
            if (dto == null)
            {
                throw new VVolIncompatibleDtoTypeException();
            }

            _dataStoreUid = new VVolObjectUid(dto.DatastoreUid);
            _uid = new VirtualVolumeUid(dto.Uid);
            _name = dto.Name;
            _size = dto.Size;
            _serialId = dto.SerialId;
            // A missing capability profile uid stays null, which makes Unbind throw later.
            _capabilityProfileUid = (dto.CapabilityProfileUid != null) ? new VVolObjectUid(dto.CapabilityProfileUid) : null;

            if ((_devices == null) || (_devices.Count <= 0))
            {
                _devices = new ScsiDevices(StorageNodesManager.Instance.GetDevices(dto.Devices));

                if (_devices.Count > 0)
                {
                    // Handles are rebuilt only if the first device has a LUN id. If it does, every
                    // device gets a handle and OnVolumeAttached marks the volume bound; if it is
                    // empty, there are no handles and the volume is not bound.
                    if (!string.IsNullOrEmpty(_devices[0].LunId))
                    {
                        foreach (var device in _devices)
                        {
                            VirtualVolumeHandle handle = VirtualVolumeHandle.CreateInstance(this, device);
                            _handles.Add(handle);
                        }
                    }
                }
                else
                {
                    // Missing devices are only logged; the volume still becomes Active.
                    VirtualVolumesComponent.Logger.Error("Devices for volume '{0}' was not found.", _uid);
                }
            }

            if ((_nodeProfiles == null) || (_nodeProfiles.Count <= 0))
            {
                foreach(var nodeProfileUid in dto.StorageNodeProfiles)
                {
                    // Unknown profile uids are skipped.
                    var profile = StorageNodeProfilesManager.Instance.GetProfile(nodeProfileUid);
                    if (profile != null)
                    {
                        RegisterStorageNodeProfile(profile);
                    }
                }
            }

            OnVolumeAttached();
        }

        public ObjectUid DatastoreUid
        {
            get { return _dataStoreUid; }
        }

        public bool HasActiveConnections()
        {
            return false;
        }

        /// <summary>
        /// Unbinds first if bound, then clears the datastore uid and marks the volume Detached
        /// before touching devices, so TestIfVolumeValid rejects later use even if a device delete
        /// throws. The saved record is removed last.
        /// </summary>
        public void Delete(bool forceDelete = true)
        {
            TestIfVolumeValid();

            if (State == EVirtualVolumeState.VirtualVolumeBinded)
            {
                Unbind();
            }
            _dataStoreUid = null;

            OnVolumeDetached();

            foreach (ScsiDevice device in _devices)
            {
                // Devices with no node reference are skipped.
                if (device.StorageNode == null)
                {
                    continue;
                }

                // The node is looked up again by uid through the manager; an unknown node makes
                // the calls below do nothing.
                StorageNode node = StorageNodesManager.Instance.GetStorageNode(device.StorageNode?.Uid);
                // The first HA device has its HA partners removed and is deleted, then the loop
                // ends, so any devices after it are not visited by this loop.
                if (device.DeviceType == ScsiDevice.EScsiDeviceType.Ha)
                {
                    node?.RemoveHaPartners(device);
                    node?.DeleteDevice(device, forceDelete);
                    break;
                }

                node?.DeleteDevice(device, forceDelete);
            }

            DeleteFromStorage();
        }

        #region IRecoverableVolume implementation
        public Task PrepareToSnapshotVirtualVolume(string capabilityProfileId, string snapshotType)
        {
            Logger.Debug($"Entered PrepareToSnapshotVirtualVolume(vvolId = {Uid}, capabilityProfileId = {capabilityProfileId}, snapshotType = {snapshotType})");
            throw new NotImplementedException();
        }

        public void SnapshotVirtualVolume(string snapshotId, long timeoutMS)
        {
            Logger.Debug($"Entered SnapshotVirtualVolume(snapshotId = {snapshotId}, timeoutMS = {timeoutMS})");
            throw new NotImplementedException();
        }

        public Task RevertVirtualVolume(string snapshotVvolId)
        {
            Logger.Debug($"Entered RevertVirtualVolume(vvolId = {Uid}, snapshotVvolId = {snapshotVvolId})");
            throw new NotImplementedException();
        }
        #endregion

        private void RegisterStorageNodeProfile(StorageNodeProfile nodeProfile)
        {
            _nodeProfiles.Add(nodeProfile);
        }

        /// <summary>
        /// Picks the first profile whose node uid equals the device's node uid and returns its
        /// first endpoint. For example, a device on node N with profiles [A, N] where N has [pe1,
        /// pe2] gets pe1. No matching profile makes First throw InvalidOperationException, and a
        /// matching profile with no endpoints throws VirtualVolumeException.
        /// </summary>
        private IProtocolEndpoint ProvideProtocolEndpoint(IScsiDevice forDevice)
        {
            var profile = _nodeProfiles.First(
                    profile1 => profile1.StorageNode.Uid.Equals(forDevice.StorageNode.Uid));

            if (profile.ProtocolEndpoints.Count == 0)
            {
                throw new VirtualVolumeException("No appropriate protocol endpoints found");
            }

            return profile.ProtocolEndpoints.First();
        }

        /// <summary>
        /// Requires an Active object with a datastore; because Delete clears the datastore, Bind,
        /// Unbind and Delete fail after it.
        /// </summary>
        private void TestIfVolumeValid()
        {
            TestIsObjectActive();
            if (_dataStoreUid == null)
            {
                throw new InvalidOperationException("Volume object is detached from data store.");
            }
        }

        /// <summary>
        /// Clears the profiles, then registers the provider's profile for each device, skipping
        /// nulls.
        /// </summary>
        private void UpdateStorageNodeProfiles(ScsiDevices devices, IStorageNodesProvider storageNodeProvider)
        {
            _nodeProfiles.Clear();
            foreach(ScsiDevice device in _devices)
            {
                var profile = storageNodeProvider.GetStorageNodeInfo(device.StorageNode);
                if (profile != null)
                {
                    RegisterStorageNodeProfile(profile);
                }
            }
        }

        private void OnVolumeBinded()
        {
            _state = EVirtualVolumeState.VirtualVolumeBinded;
        }

        private void OnVolumeUnBinded()
        {
            _state = EVirtualVolumeState.VirtualVolumeNonBinded;
        }

        /// <summary>
        /// Also forces the not-bound state, although the handle list is left as it is.
        /// </summary>
        private void OnVolumeDetached()
        {
            SetState(EvVolObjectState.Detached);

            _state = EVirtualVolumeState.VirtualVolumeNonBinded;
        }

        /// <summary>
        /// The object becomes Active, and the bound state is inferred from whether any handles
        /// exist.
        /// </summary>
        private void OnVolumeAttached()
        {
            SetState(EvVolObjectState.Active);

            if (_handles.Count > 0)
            {
                _state = EVirtualVolumeState.VirtualVolumeBinded;
            }
            else
            {
                _state = EVirtualVolumeState.VirtualVolumeNonBinded;
            }
        }
    }
}
