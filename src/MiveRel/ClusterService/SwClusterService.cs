/*
 * Acts as the single in-process entry point of the cluster. Instance lazily builds one
 * SwClusterService. Initialize then opens a SOAP web host, starts the virtual-volumes component
 * over the DAL's persistent storage, and starts the WMI, VASA and Swordfish plugins, each with its
 * own SwClusterServiceHSHA wrapper around this object. Most public methods forward to
 * VirtualVolumesComponent or ClusterDAL.Instance and turn the results into DTOs through
 * GetDtoObject. The one cluster record in the DAL holds the login and a PBKDF2-hashed password
 * checked by ValidateCredentials. Dispose shuts everything down in a fixed order and clears the
 * singleton.
 */
using System;
using System.Security.Cryptography;
using System.Net;
using System.ServiceModel;
using MiveRel.ClusterService.Common;
using MiveRel.ClusterService.Plugins.WMI;
using MiveRel.ClusterService.Plugins.VASA;
using MiveRel.ClusterService.Plugins.Swordfish;
using MiveRel.VirtualVolumes;
using System.Management;
using System.Collections.Generic;
using MiveRel.ClusterService.DAL;
using MiveRel.Utils.Log;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using MiveRel.ClusterService.DAL.Model;
using MiveRel.ClusterService.DAL.Mappers;
using System.Linq;
using System.Net.Sockets;
using MiveRel.DTO.Server;
using MiveRel.ClusterService.Common.PersistStorage;
using MiveRel.VirtualVolumes.Security.Authentication;
using MiveRel.VirtualVolumes.Capabilities;
using MiveRel.VirtualVolumes.Common;

namespace MiveRel.ClusterService
{
    /// <summary>
    /// Implements the same ISwClusterService contract that the web host publishes for
    /// SwClusterWebService, so local callers and remote SOAP callers see one set of operations.
    /// </summary>
    public class SwClusterService : ISwClusterService, IDisposable
    {
        /// <summary>
        /// volatile makes the double-checked read in Instance see a fully built object, so no other
        /// thread ever receives a half-constructed one.
        /// </summary>
        private static volatile SwClusterService m_instance;
        /// <summary>
        /// Lock object for the one-time creation in Instance only; no other member locks on it.
        /// </summary>
        private static object syncRoot = new object();
        /// <summary>
        /// Set to the current process id during Initialize, the same value as _clusterServicePid.
        /// </summary>
        protected string m_InstanceID;
        private string _clusterServicePid;

        /// <summary>
        /// Resolved on every access, so it follows whatever logger VirtualVolumesComponent holds at
        /// that moment, including after Reset and Initialize.
        /// </summary>
        private ILogger _logger => VirtualVolumesComponent.Logger;

        /// <summary>
        /// Starts at 0 and is read back by GetCurrentDbRevision.
        /// </summary>
        private long m_currentDbRevision = 0;

        private bool _initialized;
        private bool _disposed;
        private bool _isMaster;
        /// <summary>
        /// Queue behind RunInWorkerThread; created in the constructor and disposed first in
        /// Dispose.
        /// </summary>
        private readonly TaskScheduler _taskScheduler;
        /// <summary>
        /// Separate queue behind RunInLoggerThread, so logger work does not wait behind worker
        /// tasks; disposed last in Dispose.
        /// </summary>
        private readonly TaskScheduler _loggerTaskScheduler;

        /// <summary>
        /// Created anew on every Initialize call, before the already-initialized check, and wraps
        /// this service together with the default LogManager logger.
        /// </summary>
        private ILogger _loggerHSHA;

        /// <summary>
        /// Hosts SwClusterWebService on port 8811; opened in OpenWebServiceHost and closed in
        /// Dispose.
        /// </summary>
        private ServiceHost m_WebServiceHost;
        /// <summary>
        /// Only created in Initialize when this node is not master and a master address string is
        /// non-empty.
        /// </summary>
        private SwClusterServiceRemote m_RemoteServiceHost;
        
        private WMIProviderPlugin m_wmiProviderPlugin;
        private VASAProviderPlugin m_vasaProviderPlugin;
        private SwordfishPlugin m_swordfishProviderPlugin;

        /// <summary>
        /// Double-checked locking: the outer null test skips the lock on the common path, and the
        /// inner test stops two threads that both passed the outer test from each building an
        /// instance.
        /// </summary>
        public static SwClusterService Instance
        {
            get
            {
                if (m_instance == null)
                {
                    lock (syncRoot)
                    {
                        if (m_instance == null)
                        {
                            m_instance = new SwClusterService();
                        }
                    }
                }
                return m_instance;
            }
        }

        public string ClusterServicePid => _clusterServicePid;

        public bool Initialized
        {
            get { return _initialized; }
            set { _initialized = value; }
        }

        /// <summary>
        /// Always reports 0 and does not read m_currentDbRevision.
        /// </summary>
        public long db_revision => 0;

        public bool IsMasterNode => _isMaster;

        public ILogger LoggerHSHA => _loggerHSHA;

        /// <summary>
        /// Private, so the only way to get an instance is through Instance; construction only
        /// creates the two schedulers, and Initialize must still be called before the service does
        /// any work.
        /// </summary>
        private SwClusterService()
        {
            _taskScheduler = new TaskScheduler();
            LogManager.GetLogger().Info("Task Scheduler for logger created.");
            _loggerTaskScheduler = new TaskScheduler();
            LogManager.GetLogger().Info("Task Scheduler for logger created.");
        }

        /// <summary>
        /// Repeated calls return true early once _initialized is set, but the HSHA logger above the
        /// check is still replaced each time. The order matters: the web host is opened first, then
        /// VirtualVolumesComponent is initialized on the DAL's PersistStorage, and only then are
        /// the plugins started, since each one receives a wrapper around a service whose component
        /// is already up. If any step throws, _initialized stays false and a later call runs the
        /// whole sequence again.
        /// </summary>
        public bool Initialize()
        {
            LogManager.GetLogger().Info("Initializing Cluster Service...");
            _loggerHSHA = new LoggerHSHA(this, LogManager.GetLogger());

            if (_initialized) return true;

            string masterNodeAddress = "";

            _clusterServicePid = System.Diagnostics.Process.GetCurrentProcess().Id.ToString();

            // A missing cluster record only forces _isMaster to false; initialization carries on,
            // so the node can still receive a later CreateCluster call.
            var cluster = DAL.ClusterDAL.Instance.Clusters.GetData();
            if (cluster == null)
            {
                _isMaster = false;
            }

            LogManager.GetLogger().Info($"Record about Cluster {(cluster != null ? "found" : "not found")} in database.");

            // Opens the SOAP endpoint before the remote host and plugins exist, so incoming calls
            // can arrive while the rest of Initialize is still running.
            OpenWebServiceHost();

            if (!_isMaster && masterNodeAddress != null && masterNodeAddress.Length > 0)
            {
                m_RemoteServiceHost = new SwClusterServiceRemote(masterNodeAddress);

                if (m_RemoteServiceHost == null)
                {
                    LogManager.GetLogger().Error("Failed: Can't connect to master node. MiveRel Cluster Service will be switched to recovery mode.");
                }
            }

            m_InstanceID = System.Diagnostics.Process.GetCurrentProcess().Id.ToString();

            // The null first argument and true last argument are passed the same way by
            // ResetClusterState and LoadClusterState when they rebuild the component.
            VirtualVolumesComponent.Initialize(null, DAL.ClusterDAL.Instance.PersistStorage, true);

            m_wmiProviderPlugin = WMIProviderPlugin.Instance;
            // Each plugin gets its own SwClusterServiceHSHA instance, all three wrapping this same
            // service object.
            m_wmiProviderPlugin.Initialize(new SwClusterServiceHSHA(this));

            m_vasaProviderPlugin = VASAProviderPlugin.Instance;
            m_vasaProviderPlugin.Initialize(new SwClusterServiceHSHA(this));

            m_swordfishProviderPlugin = SwordfishPlugin.Instance;
            m_swordfishProviderPlugin.Initialize(new SwClusterServiceHSHA(this));

            _initialized = true;

            LogManager.GetLogger().Info("Cluster Service initialized.");

            return true;
        }

        /// <summary>
        /// Succeeds only when a cluster record exists, the request uses the Login auth type, the
        /// login matches exactly (case-sensitive), and PasswordMatches accepts the password. Any
        /// other auth type always yields false.
        /// </summary>
        public bool ValidateCredentials(MiveRel.DTO.SwAuthData authData)
        {
            var clusterData = DAL.ClusterDAL.Instance.Clusters.GetData();
            if (clusterData != null && authData.AuthType == SwAuthData.SwAuthType.Login &&
                clusterData.Login == authData.Login && PasswordMatches(clusterData.Password, authData.Password))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The cluster's password is stored as a salted PBKDF2 hash, "PBKDF2$salt$hash" (Base64). A password
        /// stored in plain text (a database or saved state made before) is still compared as it is.
        /// </summary>
        private const string PasswordHashPrefix = "PBKDF2$";

        /// <summary>
        /// With no salt given, 16 random bytes are drawn from RandomNumberGenerator. With a salt,
        /// its Base64 text is decoded so an existing hash can be reproduced. PBKDF2 then runs 10000
        /// iterations and takes 20 bytes, and the result is "PBKDF2$" + Base64(salt) + "$" +
        /// Base64(hash). For example, 16 salt bytes give 24 Base64 characters and 20 hash bytes
        /// give 28, a string of 7 + 24 + 1 + 28 = 60 characters. A null password returns null, so
        /// CreateCluster stores null.
        /// </summary>
        private static string HashPassword(string password, string salt = null)
        {
            if (password == null) return null;
            byte[] saltBytes = salt == null ? new byte[16] : Convert.FromBase64String(salt);
            if (salt == null) using (RandomNumberGenerator random = RandomNumberGenerator.Create()) random.GetBytes(saltBytes);
            using (Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(password, saltBytes, 10000))
                return PasswordHashPrefix + Convert.ToBase64String(saltBytes) + "$" + Convert.ToBase64String(pbkdf2.GetBytes(20));
        }

        /// <summary>
        /// Stored values without the prefix, or null, are compared as plain strings, so a null
        /// stored password matches only a null input. For hashed values, Split('$')[1] is the salt
        /// because Base64 never contains '$'. The input is hashed again with that salt, and the two
        /// full strings must be equal.
        /// </summary>
        private static bool PasswordMatches(string stored, string password)
        {
            if (stored == null || !stored.StartsWith(PasswordHashPrefix)) return stored == password;
            return password != null && HashPassword(password, stored.Split('$')[1]) == stored;
        }

        private string GetMasterNodeAddress()
        {
            return null;
        }

        private string GetLocalNodeGUID()
        {
            return null;
        }

        /// <summary>
        /// Matches the given text against the string form of each local IPv4 address only; IPv6
        /// entries are skipped, and the loop stops at the first match.
        /// </summary>
        private bool IsWeMaster(string masterNodeAddress)
        {
            bool isWeMaster = false;
            foreach (IPAddress ipAddress in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (ipAddress.AddressFamily == AddressFamily.InterNetwork)
                {
                    if (masterNodeAddress.Equals(ipAddress.ToString()))
                    {
                        isWeMaster = true;
                        break;
                    }
                }
            }
            return isWeMaster;
        }

        /// <summary>
        /// Drops the database first, then resets the component and initializes it again on the
        /// DAL's PersistStorage, so the component is rebuilt on the emptied storage rather than
        /// keeping objects from the dropped one.
        /// </summary>
        public void ResetClusterState()
        {
            //Reset DAL using bool parameter
            DAL.ClusterDAL.Instance.DropDatabase(false);

            //Reset VirtualVolume Component
            VirtualVolumesComponent.Reset();
            VirtualVolumesComponent.Initialize(null, DAL.ClusterDAL.Instance.PersistStorage, true);
        }

        /// <summary>
        /// Delegates to the DAL; the in-memory component is left as it is.
        /// </summary>
        public void SaveClusterState(string file)
        {
            DAL.ClusterDAL.Instance.SaveState(file);
        }

        /// <summary>
        /// The DAL context is closed before LoadState replaces the data, and the component is reset
        /// and reinitialized afterwards, so it reloads from the newly loaded storage. Without the
        /// reset, it would keep objects from the state that was replaced.
        /// </summary>
        public void LoadClusterState(string file)
        {
            DAL.ClusterDAL.Instance.CloseDALContext(true);
            DAL.ClusterDAL.Instance.LoadState(file);

            VirtualVolumesComponent.Reset();
            VirtualVolumesComponent.Initialize(null, DAL.ClusterDAL.Instance.PersistStorage, true);
        }

        /// <summary>
        /// The base address uses the first local IPv4 address from GetLocalIPAddress and the fixed
        /// port 8811. One BasicHttpBinding endpoint exposes ISwClusterService there.
        /// ServiceMetadataBehavior with HttpGetEnabled makes the WSDL available through HTTP GET on
        /// the same address. Open binds the port at once, and Initialize is stopped by any
        /// exception it throws.
        /// </summary>
        public void OpenWebServiceHost()
        {
            // Step 1 Create a URI to serve as the base address.
            Uri baseAddress = new Uri("http://" + SwClusterService.GetLocalIPAddress() + ":8811/miverel/services/clusterService");
            // Step 2 Create a ServiceHost instance
            m_WebServiceHost = new ServiceHost(typeof(SwClusterWebService), baseAddress);

            BasicHttpBinding binding = new BasicHttpBinding();
            m_WebServiceHost.AddServiceEndpoint(typeof(ISwClusterService), binding, baseAddress);

            // Enable metadata publishing.
            System.ServiceModel.Description.ServiceMetadataBehavior smd = new System.ServiceModel.Description.ServiceMetadataBehavior();
            smd.HttpGetEnabled = true;
            m_WebServiceHost.Description.Behaviors.Add(smd);

            m_WebServiceHost.Open();
        }

        /// <summary>
        /// Only one cluster may exist: if the DAL already returns a record, EntityAlreadyExists is
        /// thrown and nothing is written. The new record gets a fresh GUID as Uid, and its password
        /// is passed through HashPassword with a new random salt.
        /// </summary>
        public SwClusterData CreateCluster(string name, string login, string password)
        {
            var dalCtx = DAL.ClusterDAL.Instance;
            if (dalCtx.Clusters.GetData() != null)
            {
                throw new SwClusterServiceException_EntityAlreadyExists(
                    "Cluster already exists!"
                );
            }

            SwClusterData data = new SwClusterData
            {
                Uid = System.Guid.NewGuid().ToString(),
                Name = name,
                Login = login,
                Password = HashPassword(password)
            };

            dalCtx.Clusters.Add(data);

            return data;
        }

        /// <summary>
        /// The id must equal the stored Uid exactly (ordinal, case-sensitive); otherwise
        /// EntityNotFound is thrown. On a match, the whole cluster state is reset, not only the
        /// cluster record, and the node is marked as not master.
        /// </summary>
        public void DeleteCluster(string clusterId)
        {
            SwClusterData data = DAL.ClusterDAL.Instance.Clusters.GetData();
            if ((null == data) ||
                (!clusterId.Equals(data.Uid)))
            {
                throw new SwClusterServiceException_EntityNotFound(
                    "Cluster not found!"
                );
            }

            ResetClusterState();
            _isMaster = false;
        }

        /// <summary>
        /// Refuses to bind unless a cluster record exists, logging and throwing
        /// ClusterEntryNotFound. The login and password are wrapped in AuthenticationData as given,
        /// without hashing, and handed to the component.
        /// </summary>
        public DtoStorageNode BindStorageNode(string name, string ipAddress, int port, string login, string password, string description = "")
        {
            var clusterData = DAL.ClusterDAL.Instance.Clusters.GetData();

            if (clusterData == null)
            {
                string errorMessage = "Bind of the storage node cannot be completed as the cluster is not exists on this Cluster Node (was not created or binded with it).";
                _logger.Error(errorMessage);
                throw new SwClusterServiceException_ClusterEntryNotFound(errorMessage);
            }

            AuthenticationData authenticationData = new AuthenticationData(login, password);
            return VirtualVolumesComponent.BindStorageNode(name, ipAddress, port, authenticationData, description).GetDtoObject();
        }

        public void UnbindStorageNode(string nodeUid)
        {
            VirtualVolumesComponent.UnbindStorageNode(nodeUid);
        }

        public DtoCapabilityProfile CreateCapabilityProfile(string name, string description)
        {
            return VirtualVolumesComponent.CreateCapabilityProfile(name, description).GetDtoObject();
        }

        /// <summary>
        /// Looks the profile up first and throws ArgumentException naming profileUid when it is
        /// absent; the capability itself is checked by the profile.
        /// </summary>
        public void AddCapabilityToCapabilityProfile(string profileUid, string capabilityUid, List<DtoParameter> capabilityConstraints)
        {
            ICapabilityProfile profile = VirtualVolumesComponent.GetCapabilityProfile(profileUid);

            if (profile == null)
            {
                throw new ArgumentException("The Capability Profile with supplied Uid was not found in the cluster.", nameof(profileUid));
            }

            profile.AddCapability(capabilityUid, capabilityConstraints);
        }

        public void RemoveCapabilityFromCapabilityProfile(string profileUid, string capabilityUid)
        {
            ICapabilityProfile profile = VirtualVolumesComponent.GetCapabilityProfile(profileUid);

            if (profile == null)
            {
                throw new ArgumentException("The Capability Profile with supplied Uid was not found in the cluster.", nameof(profileUid));
            }

            profile.RemoveCapability(capabilityUid);
        }

        /// <summary>
        /// Enum.Parse is called with ignoreCase true, so "FULL" and "full" name the same member.
        /// Text that names no member throws ArgumentException before any profile is created. A null
        /// profile from the component gives a null DTO.
        /// </summary>
        public DtoStorageNodeProfile CreateStorageNodeProfile(string storageNodeUid, string creationStrategy, string name = "", string description = "")
        {
            // Parse creation strategy enum.
            EStorageNodeProfileContentLoadStrategy loadContentStrategy =
                (EStorageNodeProfileContentLoadStrategy) Enum.Parse(typeof(EStorageNodeProfileContentLoadStrategy), creationStrategy, true);

            // Create a new profile.
            IStorageNodeProfile profile = VirtualVolumesComponent.CreateStorageNodeProfile(storageNodeUid, loadContentStrategy, name, description);

            // Return newly created profile's DTO object.
            return profile?.GetDtoObject();
        }

        /// <summary>
        /// This and the three methods below call the profile returned by GetStorageNodeProfile
        /// directly, with no lookup check of their own.
        /// </summary>
        public void AddProtocolEndpointToStorageNodeProfile(string profileUid, string targetIqn)
        {
            VirtualVolumesComponent.GetStorageNodeProfile(profileUid).AddProtocolEndpoint(targetIqn);
        }

        public void RemoveProtocolEndpointFromStorageNodeProfile(string profileUid, string targetIqn)
        {
            VirtualVolumesComponent.GetStorageNodeProfile(profileUid).RemoveProtocolEndpoint(targetIqn);
        }

        public void AddNetworkInterfaceToStorageNodeProfile(string profileUid, string ipAddress)
        {
            VirtualVolumesComponent.GetStorageNodeProfile(profileUid).AddNetworkInterfaceProfile(ipAddress);
        }

        public void RemoveNetworkInterfaceFromStorageNodeProfile(string profileUid, string ipAddress)
        {
            VirtualVolumesComponent.GetStorageNodeProfile(profileUid).RemoveNetworkInterfaceProfile(ipAddress);
        }

        /// <summary>
        /// Cast&lt;INetworkInterfaceProfile&gt; throws InvalidCastException if any element of
        /// NetworkInterfaces is of another type.
        /// </summary>
        public List<DtoNetworkInterfaceProfile> GetStorageNodeProfileNetworkInterfaces(string profileUid)
        {
            IStorageNodeProfile profile = VirtualVolumesComponent.GetStorageNodeProfile(profileUid);
            return profile.NetworkInterfaces.Cast<INetworkInterfaceProfile>().Select(
                interfaceProfile => interfaceProfile.GetDtoObject()).ToList();
        }

        /// <summary>
        /// The usage text is parsed case-insensitively into ENetworkInterfaceUsagePurpose before
        /// the profile is changed, so unknown text throws and leaves the profile untouched.
        /// </summary>
        public void SetStorageNodeProfileNetworkInterfaceUsage(string profileUid, string netAddress, string usage)
        {
            IStorageNodeProfile profile = VirtualVolumesComponent.GetStorageNodeProfile(profileUid);
            ENetworkInterfaceUsagePurpose usageEnum =
                (ENetworkInterfaceUsagePurpose) Enum.Parse(typeof(ENetworkInterfaceUsagePurpose), usage, true);
            profile.SetNetworkInterfaceUsage(netAddress, usageEnum);
        }

        /// <summary>
        /// The argument order differs from this method's signature: description is passed second
        /// and sizeInMb third. A null datastore from the component gives a null DTO.
        /// </summary>
        public DtoDatastore CreateDatastore(string name, long sizeInMb, List<string> storageNodeProfileUids, List<string> capabilityProfileUids, string description)
        {
            return VirtualVolumesComponent.CreateDatastore(
                name, description, sizeInMb, storageNodeProfileUids, capabilityProfileUids)?.GetDtoObject();
        }

        /// <summary>
        /// Both lookups are checked before anything is changed, so a bad profileUid leaves the
        /// datastore untouched.
        /// </summary>
        public void AddStorageNodeProfileToDatastore(string datastoreUid, string profileUid)
        {
            MiveRel.VirtualVolumes.IDatastore datastore = VirtualVolumesComponent.GetDatastore(datastoreUid);
            if (datastore == null)
            {
                throw new ArgumentException("The Datastore with supplied Uid was not found in the cluster.", nameof(datastoreUid));
            }

            MiveRel.VirtualVolumes.IStorageNodeProfile profile = VirtualVolumesComponent.GetStorageNodeProfile(profileUid);
            if (profile == null)
            {
                throw new ArgumentException("The Storage Node Profile with supplied Uid was not found in the cluster.", nameof(profileUid));
            }

            datastore.AddStorageNode(profile);
        }

        public DtoVirtualVolume CreateVirtualVolume(string name, long sizeInMb, string type, string datastoreUid, string capabilityProfileUid)
        {
            return VirtualVolumesComponent.CreateVirtualVolume(name, sizeInMb, type, datastoreUid, capabilityProfileUid)?.GetDtoObject();
        }

        /// <summary>
        /// Reads the DTO straight from the DAL volume table instead of through
        /// VirtualVolumesComponent, unlike BindVirtualVolume.
        /// </summary>
        public DtoVirtualVolume GetVirtualVolume(string vvolId)
        {
            return DAL.ClusterDAL.Instance.Volumes.SelectByUid(vvolId);
        }

        public List<DtoResourceSpaceStats> GetSpaceStatsForStorageResource(string containerId, List<string> capabilityProfileId)
        {

            return VirtualVolumesComponent.GetSpaceStatsForStorageResource(containerId, capabilityProfileId)
                .Select(spaceStats => spaceStats.GetDtoObject()).ToList();
        }

        public List<DtoResourceSpaceStats> GetSpaceStatsForVirtualVolume(string[] vvolId)
        {
            return VirtualVolumesComponent.GetSpaceStatsForVirtualVolume(vvolId)
                .Select(spaceStats => spaceStats.GetDtoObject()).ToList();
        }

        public List<DtoProtocolEndpoint> GetProtocolEndpoints()
        {
            return VirtualVolumesComponent.GetProtocolEndpoints()
                .Select(protocolEndpoint => protocolEndpoint.GetDtoObject()).ToList();
        }

        public List<string> GetVirtualVolumeUidsByMetadataConstraints(List<DtoParameter> metadataConstraints)
        {
            return ClusterDAL.Instance.PersistStorage.LoadObjectUidsByMetadataConstraints<DtoVirtualVolume>(metadataConstraints);
        }

        public List<DtoCapabilityDescriptor> GetSupportedCapabilityDescriptors()
        {
            return VirtualVolumesComponent.GetSupportedCapabilityDescriptors()
                .Select(entry => entry.GetDtoObject()).ToList();
        }

        /// <summary>
        /// Binds the volume in the component first, then returns DTOs for the handles that exist
        /// after the bind.
        /// </summary>
        public List<DtoVirtualVolumeHandle> BindVirtualVolume(string vvolId)
        {
            IVirtualVolume vvol = VirtualVolumesComponent.GetVirtualVolume(vvolId);
            vvol.Bind();
            return vvol.GetHandles().GetDtoObjects();
        }

        public void UnbindVirtualVolume(string vvolId)
        {
            VirtualVolumesComponent.GetVirtualVolume(vvolId).Unbind();
        }

        public void DeleteObject(string objectUid)
        {
            VirtualVolumesComponent.DeleteObject(objectUid);
        }

        public List<DtoParameter> GetMetadata(string objectUid)
        {
            return ClusterDAL.Instance.PersistStorage.LoadMetadata(objectUid);
        }

        public void UpdateMetadata(string objectUid, List<DtoParameter> metadata)
        {
            ClusterDAL.Instance.PersistStorage.UpdateMetadata(objectUid, metadata);
        }

        public List<DtoParameter> GetObjectInfo(string objectUid)
        {
            List<DtoParameter> info = new List<DtoParameter>();
            // Types are compared by simple class name, so every result starts with a "type" entry,
            // followed by two entries for each known type. For example, a DtoVirtualVolume yields
            // type, name and serialid, while a type not listed below yields only the type entry.
            DtoBase obj = ClusterDAL.Instance.PersistStorage.LoadObject(objectUid);
            string className = obj.GetType().Name;

            info.Add(new DtoParameter { Name = "type", Value = obj.GetType().Name });

            if (className == typeof(SwClusterData).Name)
            {
                info.Add(new DtoParameter {Name = "name", Value = (obj as SwClusterData)?.Name});
                info.Add(new DtoParameter {Name = "description", Value = (obj as SwClusterData)?.Description});
            }

            if (className == typeof(SwClusterNodeData).Name)
            {
                info.Add(new DtoParameter { Name = "name", Value = (obj as SwClusterNodeData)?.Name });
                info.Add(new DtoParameter { Name = "description", Value = (obj as SwClusterNodeData)?.Description });
            }

            if (className == typeof(DtoStorageNode).Name)
            {
                info.Add(new DtoParameter { Name = "name", Value = (obj as DtoStorageNode)?.Name });
                info.Add(new DtoParameter { Name = "description", Value = (obj as DtoStorageNode)?.Description });
            }

            if (className == typeof(DtoDatastore).Name)
            {
                info.Add(new DtoParameter { Name = "name", Value = (obj as DtoDatastore)?.Name });
                info.Add(new DtoParameter { Name = "description", Value = (obj as DtoDatastore)?.Description });
            }

            if (className == typeof(DtoVirtualVolume).Name)
            {
                info.Add(new DtoParameter { Name = "name", Value = (obj as DtoVirtualVolume)?.Name });
                info.Add(new DtoParameter { Name = "serialid", Value = (obj as DtoVirtualVolume)?.SerialId });
            }

            if (className == typeof(DtoMetadata).Name)
            {
                info.Add(new DtoParameter { Name = "name", Value = (obj as DtoMetadata)?.Name });
                info.Add(new DtoParameter { Name = "value", Value = (obj as DtoMetadata)?.Value });
            }
            if (className == typeof(DtoCapabilityProfile).Name)
            {
                info.Add(new DtoParameter { Name = "name", Value = (obj as DtoCapabilityProfile)?.Name });
                info.Add(new DtoParameter { Name = "description", Value = (obj as DtoCapabilityProfile)?.Description });
            }
            if (className == typeof(DtoStorageNodeProfile).Name)
            {
                info.Add(new DtoParameter { Name = "name", Value = (obj as DtoStorageNodeProfile)?.Name });
                info.Add(new DtoParameter { Name = "description", Value = (obj as DtoStorageNodeProfile)?.Description});
            }

            return info;
        }

        /// <summary>
        /// Sends the "GetVasaInfo" command with no input parameters and turns any unsuccessful
        /// status into MiveRelClusterException, so callers get either the plugin's output list or
        /// an exception.
        /// </summary>
        public List<DtoParameter> GetVasaInfo()
        {
            List<DtoParameter> outputParams;
            DtoStatus status = m_vasaProviderPlugin.ExecuteCommand("GetVasaInfo", null, out outputParams);
            if (!status.Success())
            {
                throw new MiveRelClusterException(status);
            }
            return outputParams;
        }

        /// <summary>
        /// Passes the MAC address to the VASA plugin as the single "InterfaceMac" parameter of the
        /// "ResetVasa" command. A failed status is thrown as MiveRelClusterException.
        /// </summary>
        public void ResetVasa(string bindToInterfaceMac)
        {
            List<DtoParameter> inputParams = new List<DtoParameter>()
            {
                new DtoParameter
                {
                    Name = "InterfaceMac",
                    Value = bindToInterfaceMac
                }
            };
            List<DtoParameter> outputParams;
            DtoStatus status = m_vasaProviderPlugin.ExecuteCommand("ResetVasa", inputParams, out outputParams);
            if (!status.Success())
            {
                throw new MiveRelClusterException(status);
            }
        }

        public void RegisterSession()
        {
        }

        public void UnregisterSession()
        {
        }

        /// <summary>
        /// SuppressFinalize is called after the managed teardown finishes.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes managed resources.
        /// </summary>
        /// <param name="disposing">Indicates that the method is called during Dispose().</param>
        protected virtual void Dispose(bool disposing)
        {
            // Makes a second Dispose call a no-op.
            if (_disposed)
                return;

            if (disposing)
            {
                // The worker scheduler goes first and the logger scheduler last, after the plugins
                // and the component are shut down, so work sent through RunInLoggerThread still
                // has a queue during their teardown.
                _taskScheduler?.Dispose();
                m_WebServiceHost?.Close();
                m_RemoteServiceHost?.Dispose();
                
                m_wmiProviderPlugin?.Dispose();
                m_vasaProviderPlugin?.Dispose();
                m_swordfishProviderPlugin?.Dispose();

                VirtualVolumesComponent.Uninitialize();

                _loggerTaskScheduler?.Dispose();

                // Clearing the singleton lets Instance build a fresh, uninitialized service on its
                // next use.
                m_instance = null;
            }

            _disposed = true;
        }


        /// <summary>
        /// The task is disposed once its status has been read. If EnqueueTask returns null, the
        /// caller gets a Fail status instead of an exception.
        /// </summary>
        public DtoStatus RunInWorkerThread(Func<DtoStatus> taskFunction)
        {
            using (ClusterTask task = _taskScheduler.EnqueueTask(taskFunction))
            {
                return task?.GetStatus() ?? new DtoStatus(DtoStatus.EStatus.Fail);
            }
        }

        /// <summary>
        /// Same contract as RunInWorkerThread, on the separate logger queue.
        /// </summary>
        public DtoStatus RunInLoggerThread(Func<DtoStatus> taskFunction)
        {
            using (ClusterTask task = _loggerTaskScheduler.EnqueueTask(taskFunction))
            {
                return task?.GetStatus() ?? new DtoStatus(DtoStatus.EStatus.Fail);
            }
        }

        /// <summary>
        /// Handlers are added with +=, so subscribing the same handler twice makes it run twice.
        /// This class offers no matching unsubscribe.
        /// </summary>
        public void SubscribeToObjectDatabaseResetEvent(EventHandler databaseResetHandler)
        {
            DAL.ClusterDAL.Instance.ChangeTracker.ObjectDatabaseReset += databaseResetHandler;
        }

        public void SubscribeToClusterObjectAddedEvent(EventHandler objectAddedHandler)
        {
            DAL.ClusterDAL.Instance.ChangeTracker.EntityAdded += objectAddedHandler;
        }

        public void SubscribeToClusterObjectUpdatedEvent(EventHandler objectUpdatedHandler)
        {
            DAL.ClusterDAL.Instance.ChangeTracker.EntityUpdated += objectUpdatedHandler;
        }

        public void SubscribeToClusterObjectRemovedEvent(EventHandler objectRemovedHandler)
        {
            DAL.ClusterDAL.Instance.ChangeTracker.EntityRemoved += objectRemovedHandler;
        }

        /// <summary>
        /// Returns the first IPv4 address in the order given by DNS for the host name, or an empty
        /// string when the host has none. IPv6 addresses are ignored.
        /// </summary>
        public static string GetLocalIPAddress()
        {
            string ipAddress = "";

            foreach (IPAddress ip in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    ipAddress = ip.ToString();
                    break;
                }
            }

            return ipAddress;
        }

        /// <summary>
        /// Keeps every IPv4 address of the host in DNS order. An empty list means the host has no
        /// IPv4 address.
        /// </summary>
        public static IEnumerable<IPAddress> GetLocalIPAddresses()
        {
            List<IPAddress> ipAddresses = new List<IPAddress>();

            foreach (IPAddress ip in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    ipAddresses.Add(ip);
                }
            }

            return ipAddresses;
        }

        public static bool IsItLocalIPAddress(string address)
        {
            bool isItLocal = false;
            foreach (IPAddress ipAddress in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (ipAddress.AddressFamily == AddressFamily.InterNetwork)
                {
                    if (address.Equals(ipAddress.ToString()))
                    {
                        isItLocal = true;
                        break;
                    }
                }
            }
            return isItLocal;
        }

        /// <summary>
        /// Connects to the loopback address on the storage service's default control port and reads
        /// one block of up to 1024 bytes. The result is true only if that text, read as ASCII,
        /// contains "miverel" in any case. Zero bytes read means the peer closed the connection,
        /// which gives false.
        /// </summary>
        public static bool IsMiveRelLocallyAvailable()
        {
            TcpClient swTCPClient = new TcpClient();
            IPEndPoint swIPEndPoint = new IPEndPoint(IPAddress.Parse("127.0.0.1"), StorageService.DefaultCtrlPortNumber);
            try
            {
                swTCPClient.Connect(swIPEndPoint);
                NetworkStream swNetworkStream = swTCPClient.GetStream();
                byte[] recBuf = new byte[1024];
                int read = swNetworkStream.Read(recBuf, 0, recBuf.Length);
                if (0 == read)
                    return false;
                swTCPClient.Close();
                string recStr = System.Text.Encoding.ASCII.GetString(recBuf);
                return recStr.ToLower().Contains("miverel");
            }
            catch (SocketException socketException)
            {
                // A refused connection just means nothing is listening, so it is not logged; other
                // socket errors are logged, and the method returns false for both.
                if (socketException.SocketErrorCode != System.Net.Sockets.SocketError.ConnectionRefused)
                {
                    LogManager.GetLogger().Error(socketException);
                }
            }
            finally
            {
                swTCPClient.Close();
            }
            return false;
        }

        /// <summary>
        /// Queries WMI Win32_ServerFeature and returns true when the query finds at least one row.
        /// </summary>
        public static bool IsHyperVRoleEnabled()
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_ServerFeature WHERE ID=20"))
                using (ManagementObjectCollection features = searcher.Get())
                    return features.Count != 0;
            }
            catch (ManagementException me)
            {
                // InvalidClass means this system has no Win32_ServerFeature class, so the result
                // is false without logging; other WMI errors are logged before returning false.
                if (me.ErrorCode != ManagementStatus.InvalidClass)
                {
                    LogManager.GetLogger().Error(me);
                }
            }
            return false;
        }

        public List<DtoBase> GetClusterObjects() => DAL.ClusterDAL.Instance.GetClusterObjects();

        public bool IsInitialized()
        {
            return _initialized;
        }

        public long GetCurrentDbRevision()
        {
            return m_currentDbRevision;
        }

        /// <summary>
        /// Only SwClusterData is accepted: any other DtoBase subclass throws InvalidCastException
        /// at the cast, before anything is written.
        /// </summary>
        public void UpdateObject(DtoBase objectData)
        {
            SwClusterData clusterData = (SwClusterData)objectData;
            // A password given in plain text is stored hashed; a stored hash sent back is kept as it is.
            if (clusterData.Password != null && !clusterData.Password.StartsWith(PasswordHashPrefix))
                clusterData.Password = HashPassword(clusterData.Password);
            DAL.ClusterDAL.Instance.Clusters.Update(clusterData);
        }
    }
}
