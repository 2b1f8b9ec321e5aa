/*
 * Represents one remote storage server and mirrors its targets, devices, storage pools and network
 * interfaces as local collections. Setup builds the server handle and the object cache. Initialize
 * and Refresh connect, rescan the cache into new collections, then disconnect. Connect and
 * Disconnect keep a reference count, so nested operations share one server session, and each
 * operation that calls the server wraps those calls in Connect plus a finally Disconnect. Rescan
 * reuses existing endpoint and device wrappers, matched by target name or device id. LoadState and
 * SaveState move the node's settings to and from a DtoStorageNode.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using MiveRel.ClusterService.Common.PersistStorage;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using MiveRel.Utils.Log;
using MiveRel.VirtualVolumes.Common;
using MiveRel.VirtualVolumes.Common.Component;
using MiveRel.VirtualVolumes.Common.Exceptions;
using MiveRel.VirtualVolumes.Common.PersistStorage;
using MiveRel.VirtualVolumes.Common.Uid;
using MiveRel.VirtualVolumes.Security.Authentication;
using MiveRel.VirtualVolumes.Server;
using MiveRel.VirtualVolumes.Services;
using MiveRelXLib;

#endregion

namespace MiveRel.VirtualVolumes
{
    internal class StorageNode : VVolStateObject, IStorageNode
    {
        /// <summary>
        /// Fallbacks returned by GetMiveRelXDevice and GetMiveRelXTarget when the cache has no
        /// object for a hash, so those lookups never return null.
        /// </summary>
        private readonly MiveRelXEmptyDevice _emptyDevice = new MiveRelXEmptyDevice();
        private readonly MiveRelXEmptyTarget _emptyTarget = new MiveRelXEmptyTarget();
        /// <summary>
        /// Lock held for the whole of Rescan, so two rescans cannot interleave their rebuilds of
        /// the collections.
        /// </summary>
        private readonly object _key = new object();

        /// <summary>
        /// Server handle created by Setup. It stays null after the parameterless constructor until
        /// LoadState runs.
        /// </summary>
        private IMiveRelServer _server;

        private class ServiceAutoConnector
        {
            public ServiceAutoConnector()
            {

            }
        }


        /// <summary>
        /// Set from the uid passed to Setup or, if still null, by Initialize from a server
        /// parameter. GetDtoObject needs it set.
        /// </summary>
        private StorageNodeUid _uid;
        private string _name;
        private string _description;
        private StorageService _storageService;
        private AuthenticationData _authSettings;
        private ScsiDevices _scsiDevices;
        private StorageSpaces _storageSpaces;
        private NetworkInterfaces _networkInterfaces;
        private ProtocolEndpoints _protocolEndpoints;
        /// <summary>
        /// Cache of server objects keyed by hash strings. It is bound to _server and rebuilt
        /// whenever Setup runs.
        /// </summary>
        private MiveRelXObjectsCache _xObjects;
        /// <summary>
        /// Number of open Connect calls not yet matched by Disconnect. Only the 0 to 1 step opens
        /// the session, and only the 1 to 0 step closes it.
        /// </summary>
        private int _connectionReferenceCount;

        private ILogger _logger
        {
            get { return VirtualVolumesComponent.Logger; }
        }

        /// <summary>
        /// Leaves every field unset. LoadState must run before the node is used.
        /// </summary>
        public StorageNode() { }

        /// <summary>
        /// Marks the node Active without contacting the server. Setup turns the null authentication
        /// into an empty AuthenticationData, and the first connection happens in Initialize or
        /// Refresh.
        /// </summary>
        public StorageNode(string ip, int port)
        {
            Setup(new StorageService(ip, port), null, null);
            SetState(EvVolObjectState.Active);
        }

        public StorageNode(StorageService storageService, AuthenticationData authSettings)
        {
            Setup(storageService, authSettings, null);
            SetState(EvVolObjectState.Active);
        }

        /// <summary>
        /// ArgumentException, which Connect throws for a failed connection, sets the node Inactive
        /// with the reason instead of propagating. Any other exception reaches the caller. If
        /// Connect itself throws, Disconnect is not reached, which matches Connect giving back its
        /// own reference.
        /// </summary>
        public void Initialize(bool autoRescan = true)
        {
            try
            {
                Connect();
                try
                {
                    if (_uid == null)
                    {
                        // The uid is read from the server only when neither a constructor nor
                        // LoadState has supplied one, so a restored uid is kept.
                        _uid = new StorageNodeUid(_server.GetServerParameter("UpdateCopyId"));
                    }
                    if (autoRescan)
                        Rescan();
                }
                finally
                {
                    Disconnect();
                }
            }
            catch (ArgumentException e)
            {
                _logger.Error(String.Format("Failed to initialize {0} object. Server IP: {1}. Error message: '{2}'",
                    typeof(StorageNode).Name, Server.IP, e.Message));
                SetState(EvVolObjectState.Inactive,
                           String.Format("Failed to initialize {0} object. Server IP: {1}. Error message: '{2}'",
                           typeof (StorageNode).Name, Server.IP, e.Message));
            }
        }

        /// <summary>
        /// Each call replaces the server handle and the cache, so references to the old ones go
        /// stale. A null or empty uid leaves the current _uid untouched.
        /// </summary>
        private void Setup(StorageService storageService, AuthenticationData authSettings, string uid = null)
        {
            _storageService = storageService;
            _authSettings = authSettings ?? new AuthenticationData();

            // The server is addressed by the service's IP as a string and its control port.
            _server = MiveRelControllerManager.Instance.GetController()
                .CreateServer(_storageService.IpAddress.ToString(), _storageService.CtrlPortNumber);

            // Credentials are copied onto the handle before any connect, since Connect uses this
            // handle.
            AssignAuthentication(_server, _authSettings);
            // The cache must be created after _server, which it wraps.
            _xObjects = new MiveRelXObjectsCache(_server);

            if (!string.IsNullOrEmpty(uid))
            {
                _uid = new StorageNodeUid(uid);
            }
        }

        public ObjectUid Uid
        {
            get { return _uid; }
        }

        /// <summary>
        /// These collections stay null until the first Rescan, so callers of the getters and
        /// lookups below need Initialize or Refresh to have run.
        /// </summary>
        public IScsiDevices ScsiDevices
        {
            get { return _scsiDevices; }
        }

        public IStorageSpaces StorageSpaces
        {
            get { return _storageSpaces; }
        }

        public INetworkInterfaces NetworkInterfaces
        {
            get { return _networkInterfaces; }
        }

        public IProtocolEndpoints ProtocolEndpoints
        {
            get { return _protocolEndpoints; }
        }

        public StorageService Service
        {
            get { return _storageService; }
        }

        public IAuthenticationData AuthData
        {
            get { return _authSettings; }
        }

        /// <summary>
        /// IP and port come from the live server handle, host name from the service. _uid must be
        /// set, or ToString fails.
        /// </summary>
        public DtoStorageNode GetDtoObject()
        {
            DtoStorageNode dto = new DtoStorageNode();

            dto.Uid               = _uid.ToString();
            dto.IpAddress         = _server.IP;
            dto.HostName          = _storageService.HostName;
            dto.Name              = _name;
            dto.Description       = _description;
            dto.PortNumber        = _server.Port;
            dto.AuthData          = _authSettings.GetDtoObject();

            return dto;
        }

        /// <summary>
        /// Unlike Initialize, a failed connection is not caught here. The ArgumentException from
        /// Connect reaches the caller and the state is unchanged.
        /// </summary>
        public void Refresh()
        {
            Connect();
            try
            {
                Rescan();
            }
            finally
            {
                Disconnect();
            }
        }

        public void SaveState(IPersistStorage storage)
        {
            storage.SaveObject(GetDtoObject());
        }

        /// <summary>
        /// Throws VVolIncompatibleDtoTypeException for any other DTO type. Otherwise name and
        /// description are copied, the server handle and cache are rebuilt from the DTO, and the
        /// node becomes Active. The server is not contacted and the collections are not refreshed.
        /// </summary>
        public void LoadState(DtoBase objectState, IPersistStorage storage = null)
        {
            DtoStorageNode dso = objectState as DtoStorageNode;

            if (dso == null)
            {
                throw new VVolIncompatibleDtoTypeException();
            }

            _name         = dso.Name;
            _description  = dso.Description;

            Setup(new StorageService(dso),new AuthenticationData(dso.AuthData),dso.Uid);
            SetState(EvVolObjectState.Active);
        }

        public IMiveRelServer Server
        {
            get { return _server; }
        }

        internal IDevice GetMiveRelXDevice(string xDeviceHash)
        {
            return _xObjects.GetDeviceObject(xDeviceHash) ?? _emptyDevice;
        }

        internal ITarget GetMiveRelXTarget(string xTargetHash)
        {
            return _xObjects.GetTargetObject(xTargetHash) ?? _emptyTarget;
        }

        /// <summary>
        /// Makes no server call. It only checks that the node is not already detached and not used
        /// by any profile, then marks it Detached.
        /// </summary>
        internal void Delete()
        {
            TestIsObjectNotDetached();
            TestIfDeleteAllowed();
            SetState(EvVolObjectState.Detached);
        }

        /// <summary>
        /// After the server detaches the device, the target's cache entry is refreshed before the
        /// device, so the device's own refresh sees the updated target.
        /// </summary>
        internal void DetachDevice(IScsiDevice device, ITarget toTarget)
        {

            // An error while detaching reaches the caller; the connection is still released by
            // finally.
            Connect();
            {
                try
                {
                    toTarget.DetachDevice(device.DeviceName);
                    RefreshMiveRelXObject(toTarget);
                    device.Refresh();
                }
                catch (Exception e )
                {
                    throw;
                    
                }
                finally
                {
                    Disconnect();
                }
            }
        }

        /// <summary>
        /// Same sequence as DetachDevice: server change, then target cache refresh, then device
        /// refresh.
        /// </summary>
        internal void AttachDevice(IScsiDevice device, ITarget toTarget)
        {

            // Errors while attaching reach the caller just as in DetachDevice.
            Connect();
            {
                try
                {
                    toTarget.AttachDevice(device.DeviceName);
                    RefreshMiveRelXObject(toTarget);
                    device.Refresh();
                }
                catch (Exception e)
                {
                    throw;
                }
                finally
                {
                    Disconnect();
                }
            }
        }

        /// <summary>
        /// Asks the server to delete both stored data and service data. If RemoveDeviceEx throws,
        /// UnregisterDevice is skipped and the cache is not refreshed.
        /// </summary>
        internal void DeleteDevice(ScsiDevice device, bool forceDelete)
        {
            // The device leaves the local list only once the server has removed it.
            Connect();
            {
                try
                {
                    var parameters = MiveRelControllerManager.Instance.GetController().CreateNewParameters();

                    parameters.AppendParam("deleteStoredData", "yes");
                    parameters.AppendParam("deleteServiceData", "yes");

                    _logger.Error(string.Format("MiveRelServer.RemoveDeviceEx id: {0} force: {1}", device.DeviceId, forceDelete));
                    _server.RemoveDeviceEx(device.DeviceId, forceDelete, parameters);
                    UnregisterDevice(device);
                    OnDeviceDeleted(device);
                    
                }
                finally
                {
                    Disconnect();
                }
            }
        }

        /// <summary>
        /// Only HA devices are accepted. The command removes the partner devices and their data but
        /// keeps the target ("deleteTarget" is "0").
        /// </summary>
        internal void RemoveHaPartners(ScsiDevice device)
        {
            if (device.DeviceType != ScsiDevice.EScsiDeviceType.Ha)
            {
                throw new ArgumentException("Supplied device is not HA type", "device");
            }

            Connect();
            {
                try
                {
                    var parameters = MiveRelControllerManager.Instance.GetController().CreateNewParameters();

                    parameters.AppendParam("deviceID", device.DeviceId);
                    parameters.AppendParam("deleteTarget", "0");
                    parameters.AppendParam("deleteDevices", "1");
                    parameters.AppendParam("deleteStoredData", "1");
                    parameters.AppendParam("deleteServiceData", "1");

                    _server.ExecuteCommand(MIVEREL_COMMAND_TYPE.MIVEREL_COMMAND, "removeHAPartners", parameters);
                    // Only the cache is refreshed here. The device is not removed from
                    // _scsiDevices until the next Rescan rebuilds that list from the cache.
                    OnDeviceDeleted(device);
                }
                finally
                {
                    Disconnect();
                }
            }
        }

        internal void RefreshMiveRelXObject(object miveRelXobject)
        {
            _logger.Debug("RefreshMiveRelXObject()");
            _xObjects.Refresh(miveRelXobject);
        }

        /// <summary>
        /// Creates a file on the server inside a connection bracket. No local collection changes.
        /// </summary>
        internal void CreateFile(string path, string name, MIVEREL_FILE_TYPE fileType, Parameters parameters)
        {
            Connect();
            {
                try
                {
                    _logger.Error(string.Format("MiveRelServer.CreateFile path: {0} name: {1} fileType:{2}", path, name, fileType));
                    _server.CreateFile(path, name, fileType, parameters);
                }
                finally
                {
                    Disconnect();
                }
            }
        }

        /// <summary>
        /// The new server device is registered in the cache first to obtain its hash, then wrapped
        /// and added to _scsiDevices. If any step throws, nothing is returned and the connection is
        /// still released.
        /// </summary>
        internal ScsiDevice CreateDevice(string path, string fileName, MIVEREL_DEVICE_TYPE deviceType, Parameters parameters)
        {
            Connect();
            ScsiDevice newDevice;
            {
                try
                {
                    _logger.Error(string.Format("MiveRelServer.CreateDevice path: {0} fileName: {1} deviceType:{2}", path, fileName, deviceType));
                    var iDevice = _server.CreateDevice(path, fileName, deviceType, parameters);
                    var xDeviceHash = _xObjects.OnDeviceCreated(iDevice);
                    newDevice = new ScsiDevice(iDevice, xDeviceHash, this);
                    OnDeviceCreated(newDevice);
                }
                finally
                {
                    Disconnect();
                }
            }
            return newDevice;
        }

        public bool IsActive()
        {
            return GetState() == EvVolObjectState.Active;
        }

        /// <summary>
        /// Delegates to the collection built by the last Rescan.
        /// </summary>
        public INetworkInterfaces GetDataInterfaces()
        {
            return _networkInterfaces.GetDataInterfaces();
        }

        /// <summary>
        /// Returns the first interface whose Uid equals the given uid, or null if none matches.
        /// </summary>
        public Server.INetworkInterface GetNetworkInterface(NetworkInterfaceUid networkInterfaceUid)
        {
            return
                _networkInterfaces.FirstOrDefault(netInterface => netInterface.Uid.Equals(networkInterfaceUid));
        }

        /// <summary>
        /// Keeps the spaces whose reference string appears in the list, in node order. An empty
        /// list yields an empty collection.
        /// </summary>
        public StorageSpaces GetSpaces(List<string> uidsSpaces)
        {
            return new StorageSpaces(_storageSpaces.Where(space => uidsSpaces.Any(spaceuid => spaceuid == space.GetDtoRefObject())).ToList());
        }

        public IProtocolEndpoint GetProtocolEndpoint(ObjectUid protocolEndpointUid)
        {
            return _protocolEndpoints.FirstOrDefault(protocol => protocol.Uid.Equals(protocolEndpointUid));
        }

        /// <summary>
        /// Compares each endpoint's Uid with the string through Equals and returns the first match
        /// or null.
        /// </summary>
        public IProtocolEndpoint GetProtocolEndpoint(string targetName)
        {
            return _protocolEndpoints.FirstOrDefault(protocol => protocol.Uid.Equals(targetName));
        }

        /// <summary>
        /// The result follows the node's endpoint order, not the order of the uid list. Uids with
        /// no match are ignored.
        /// </summary>
        public ProtocolEndpoints GetProtocolEndpoints(List<string> uidsProtocolEndpoints)
        {
            return new ProtocolEndpoints(_protocolEndpoints.Where(protocol => uidsProtocolEndpoints.Any(protocolUid => protocol.Uid.Equals(protocolUid))).ToList());

        }

        public ScsiDevices GetDevices(List<string> scsiDeviceUids)
        {
            return new ScsiDevices(_scsiDevices.Where(scsiDevice => scsiDeviceUids.Any(scsiDeviceUid=> scsiDevice.Uid.Equals(scsiDeviceUid))).ToList());
        }

        /// <summary>
        /// Selects the devices whose TargetName equals the endpoint's Iqn.
        /// </summary>
        public ScsiDevices GetDevices(IProtocolEndpoint forProtocolEndpoint)
        {
            return new ScsiDevices(_scsiDevices.Where(scsiDevice => scsiDevice.TargetName.Equals(forProtocolEndpoint.Iqn)).ToList());
        }

        /// <summary>
        /// An inactive node answers false without looking at its devices. Otherwise the result is
        /// true when any device Uid equals any string in the list.
        /// </summary>
        public bool IsContainsDevice(List<string> scsiDeviceUids)
        {
            if (!IsActive())
            {
                return false;
            }
            return _scsiDevices.FirstOrDefault(scsiDevice => scsiDeviceUids.FirstOrDefault( scsiDeviceUid => scsiDevice.Uid.Equals(scsiDeviceUid)) != null) != null;
        }


        /// <summary>
        /// Changes only the in-memory value. It is persisted when SaveState writes the DTO.
        /// </summary>
        public void SetName(string name)
        {
            this._name = name;
        }

        public void SetDescription(string description)
        {
            this._description = description;
        }

        /// <summary>
        /// Throws VVolObjectIsUsedException when any storage node profile still refers to this uid.
        /// </summary>
        private void TestIfDeleteAllowed()
        {
            if (StorageNodeProfilesManager.Instance.IsStorageNodeUsed(_uid))
            {
                throw new VVolObjectIsUsedException(_uid);
            }
        }

        private void UnregisterDevice(ScsiDevice device)
        {
            _scsiDevices.Remove(device);
        }

        private void RegisterDevice(ScsiDevice device)
        {
            _scsiDevices.Add(device);
        }

        /// <summary>
        /// Example: Refresh calls Connect and the count goes 0 to 1, so the session opens and the
        /// cache gets a fast refresh. A nested Connect then goes 1 to 2 and returns at once,
        /// reusing the session without refreshing.
        /// </summary>
        private void Connect()
        {

            if (Interlocked.Increment(ref _connectionReferenceCount) != 1)
            {
                return;
            }

            try
            {
                _logger.Error(String.Format("MiveRelServer.Connect"));
                _server.Connect();
                // A Connect call that returns without a live connection is turned into an
                // ArgumentException. The catch below releases the reference and rethrows it
                // unchanged, since it is not a COMException.
                if (!_server.Connected)
                {
                    throw new ArgumentException("Failed to connect to MiveRel Service storage node.");
                }
                // Each new session starts with a fast cache refresh, so Rescan and the lookups
                // read current server objects.
                _xObjects.Refresh(MiveRelXObjectsCache.CacheRefreshMode.FastRefresh);
            }
            catch (Exception e)
            {
                // A failed connect gives its reference back, so the next Connect tries again.
                // Only COM errors whose message names a missing service or a failed connection
                // become ArgumentException, which Initialize catches and turns into the Inactive
                // state; any other error reaches the caller as it is.
                Interlocked.Decrement(ref _connectionReferenceCount);
                if (e is COMException && (e.Message.IndexOf("MiveRel service not found on", 0, StringComparison.CurrentCultureIgnoreCase) != -1 ||
                    (e.Message.IndexOf("Connection to", 0, StringComparison.CurrentCultureIgnoreCase) != -1 && e.Message.IndexOf("has failed", 0, StringComparison.CurrentCultureIgnoreCase) != -1)))
                {
                    throw new ArgumentException("Failed to connect to MiveRel Service storage node.",e);
                }
                throw;
            }
        }

        /// <summary>
        /// The zero check keeps an extra Disconnect from driving the count negative. Example: from
        /// 2, a call leaves 1 and keeps the session. From 1, it reaches 0 and closes the session.
        /// </summary>
        private void Disconnect()
        {
            if (_connectionReferenceCount == 0)
            {
                return;
            }

            if (Interlocked.Decrement(ref _connectionReferenceCount) == 0)
            {
                _logger.Error(String.Format("MiveRelServer.Disconnect"));
                _server.Disconnect();
            }
        }

        /// <summary>
        /// Rebuilds all four collections from the cache and the server. It does not connect, so
        /// callers must hold a connection. Targets missing from the cache and devices of Undefined
        /// type are skipped. Existing wrappers are reused, so objects held elsewhere stay current.
        /// Endpoints are published right after their loop only when the old set was null or empty;
        /// otherwise they are published together with the devices at the end.
        /// </summary>
        private void Rescan()
        {
            lock (this._key)
            {
                // Capacity is the number of target hashes, or 0 when the cache returns null.
                var protocolEndpoints = new ProtocolEndpoints(_xObjects.GetTargetsHash()?.Count ?? 0);

                bool addProtocolEndpoints = ((_protocolEndpoints == null) || (_protocolEndpoints.Count == 0));

                foreach (var iterTargetHash in _xObjects.GetTargetsHash())
                {
                    var targetComObject = _xObjects.GetTargetObject(iterTargetHash);
                    if (targetComObject == null)
                    {
                        continue;
                    }
                    // An existing endpoint is matched by the target's Name.
                    var existingProtocolEndpoint = _protocolEndpoints?.GetProtocolEndpoint(targetComObject.Name);

                    if (existingProtocolEndpoint == null)
                    {
                        protocolEndpoints.Add(CreateProtocolEndpoint(targetComObject, iterTargetHash));
                    }
                    else
                    {
                        protocolEndpoints.Add(existingProtocolEndpoint);
                    }
                }

                if (addProtocolEndpoints)
                {
                    _protocolEndpoints = protocolEndpoints;
                }

                var scsiDevices = new ScsiDevices(this._xObjects.GetDevicesHash()?.Count ?? 0);
                foreach (var iterDeviceHash in _xObjects.GetDevicesHash())
                {
                    var deviceComObject = _xObjects.GetDeviceObject(iterDeviceHash);
                    if ((deviceComObject == null) || (ScsiDevice.ParseDeviceType(deviceComObject.DeviceType) == ScsiDevice.EScsiDeviceType.Undefined))
                    {
                        continue;
                    }

                    // An existing device is matched by DeviceId, not by hash.
                    var existingDevice = _scsiDevices?.GetDeviceById(deviceComObject.DeviceId);

                    if (existingDevice == null)
                    {
                        scsiDevices.Add(new ScsiDevice(deviceComObject, iterDeviceHash, this));
                    }
                    else
                    {
                        scsiDevices.Add(existingDevice);
                    }
                }

                // Storage spaces and network interfaces are rebuilt from scratch on each rescan.
                _storageSpaces = new StorageSpaces();

                // A null or empty pool list leaves _storageSpaces as an empty collection rather
                // than null.
                if (_server.StoragePools != null && _server.StoragePools.Count > 0)
                {
                    foreach (IStoragePool storagePool in _server.StoragePools)
                        _storageSpaces.Add(new StorageSpace(storagePool, this));
                }

                _networkInterfaces = new NetworkInterfaces();
                if (_server.ActiveInterfaces != null && _server.ActiveInterfaces.Count > 0)
                {
                    foreach (MiveRelXLib.INetworkInterface networkInterface in _server.ActiveInterfaces)
                        _networkInterfaces.Add(new NetworkInterface(networkInterface, this));
                }

                if (!addProtocolEndpoints)
                {
                    _protocolEndpoints = protocolEndpoints;
                }

                _scsiDevices = scsiDevices;
            }
        }

        /// <summary>
        /// Targets whose type is exactly "vvols" become ScsiTargetProxyLu endpoints, which are
        /// logged with their EUI64. Every other type becomes a plain ScsiTarget.
        /// </summary>
        private IProtocolEndpoint CreateProtocolEndpoint(ITarget iTarget, string xTargetHash)
        {
            if (iTarget.type.Equals("vvols"))
            {
                var targetProxy = new ScsiTargetProxyLu(iTarget, xTargetHash, this);

                _logger.Info(string.Format("Created ScsiTargetProxyLu ProtocolEndpoint: Iqn = '{0}'; EUI64 = '{1}'.",
                    targetProxy.Iqn, targetProxy.Eui64Id));

                return targetProxy;
            }
            var target = new ScsiTarget(iTarget, xTargetHash, this);

            _logger.Info(string.Format("Created ScsiTarget ProtocolEndpoint: Iqn = '{0}'.",
                target.Iqn));

            return target;
        }

        /// <summary>
        /// Copies login and password onto the server's authentication info. It runs in Setup before
        /// any connect.
        /// </summary>
        private static void AssignAuthentication(IMiveRelServer server, AuthenticationData authSettings)
        {
            server.AuthentificationInfo.Login = authSettings.Login;
            server.AuthentificationInfo.Password = authSettings.Password;
        }


        /// <summary>
        /// A fast cache refresh makes later lookups stop returning the deleted device's server
        /// object.
        /// </summary>
        private void OnDeviceDeleted(ScsiDevice device)
        {
            _xObjects.Refresh(MiveRelXObjectsCache.CacheRefreshMode.FastRefresh);
        }

        /// <summary>
        /// Adds the device to _scsiDevices, so it is visible before the next Rescan.
        /// </summary>
        private void OnDeviceCreated(ScsiDevice newDevice)
        {
            RegisterDevice(newDevice);
        }

        /// <summary>
        /// Saves each linked object first and then this node, all to the storage returned by
        /// PersistStorageManager.
        /// </summary>
        private void OnStorageNodeChanged(List<IPersistStorageObject> linkedObjects = null)
        {
            if (linkedObjects != null)
            {
                foreach (var obj in linkedObjects)
                {
                    obj.SaveState(PersistStorageManager.Instance.GetStorage());
                }
            }

            this.SaveState(PersistStorageManager.Instance.GetStorage());
        }
    }
}
