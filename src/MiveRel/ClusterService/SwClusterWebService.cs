/*
 * Implements ISwClusterService for remote callers by forwarding each member except BindClusterNode
 * and UnbindClusterNode one-to-one to an SwClusterServiceHSHA wrapper around the SwClusterService
 * singleton. The ClusterService property builds a new wrapper on every read, so no wrapper is
 * shared between calls; the only object they have in common is the singleton underneath.
 * Arguments, return values and exceptions pass through without conversion, validation or catching
 * in this class.
 */
using System.ServiceModel;
using MiveRel.ClusterService.Common;
using MiveRel.Utils.Log;
using System;

namespace MiveRel.ClusterService
{
    /// <summary>
    /// The service contract served over SOAP. Each operation is handed to the running cluster
    /// service the way the plug-ins call it, on its worker thread. Cluster nodes cannot be bound.
    /// </summary>
    public class SwClusterWebService : ISwClusterService
    {
        /// <summary>
        /// Expression-bodied, so every access constructs a new SwClusterServiceHSHA over
        /// SwClusterService.Instance; nothing is cached, and each operation below costs one
        /// construction.
        /// </summary>
        private static ISwClusterService ClusterService => new SwClusterServiceHSHA(SwClusterService.Instance);

        /// <summary>
        /// Both properties read from a wrapper built for that single get, so two reads in a row
        /// come from two different wrapper instances.
        /// </summary>
        public string ClusterServicePid { get { return ClusterService.ClusterServicePid; } }
        public ILogger LoggerHSHA { get { return ClusterService.LoggerHSHA; } }
        #region Authentication

        /// <summary>
        /// Returns the wrapper's result unchanged; authData is not checked here, so a null value
        /// reaches the wrapper as is.
        /// </summary>
        public bool ValidateCredentials(MiveRel.DTO.SwAuthData authData)
        {
            return ClusterService.ValidateCredentials(authData);
        }

        #endregion

        #region Management

        /// <summary>
        /// Returns whatever cluster data the wrapper produces; login and password travel through
        /// this layer as plain strings.
        /// </summary>
        public MiveRel.DTO.SwClusterData CreateCluster(string name, string login, string password)
        {
            return ClusterService.CreateCluster(name, login, password);
        }

        /// <summary>
        /// Nothing is returned, so a failure can only reach the caller as an exception thrown from
        /// the wrapper.
        /// </summary>
        public void DeleteCluster(string clusterId)
        {
            ClusterService.DeleteCluster(clusterId);
        }

        public MiveRel.DTO.SwClusterNodeData BindClusterNode(string name, string ipAddress, string login, string password, string description = "")
        {
            throw new NotImplementedException();
        }

        public void UnbindClusterNode(string nodeUid)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region VVOL

        #region storage node

        /// <summary>
        /// The optional description defaults to an empty string and is always passed explicitly, so
        /// the wrapper never sees it omitted.
        /// </summary>
        public MiveRel.DTO.VirtualVolume.DtoStorageNode BindStorageNode(string name, string ipAddress, int port, string login, string password, string description = "")
        {
            return ClusterService.BindStorageNode(name, ipAddress, port, login, password, description);
        }

        /// <summary>
        /// The node is addressed by its uid string here, not by the name given at bind time.
        /// </summary>
        public void UnbindStorageNode(string nodeUid)
        {
            ClusterService.UnbindStorageNode(nodeUid);
        }

        #endregion

        #region capability

        /// <summary>
        /// The profile object comes straight from the wrapper with no mapping or copying in this
        /// class.
        /// </summary>
        public MiveRel.DTO.VirtualVolume.DtoCapabilityProfile CreateCapabilityProfile(string name, string description)
        {
            return ClusterService.CreateCapabilityProfile(name, description);
        }

        /// <summary>
        /// The constraint list reference is passed on as received; this class neither copies nor
        /// validates it.
        /// </summary>
        public void AddCapabilityToCapabilityProfile(string profileUid, string capabilityUid,
            System.Collections.Generic.List<MiveRel.DTO.DtoParameter> capabilityConstraints)
        {
            ClusterService.AddCapabilityToCapabilityProfile(profileUid, capabilityUid, capabilityConstraints);
        }

        public void RemoveCapabilityFromCapabilityProfile(string profileUid, string capabilityUid)
        {
            ClusterService.RemoveCapabilityFromCapabilityProfile(profileUid, capabilityUid);
        }

        #endregion

        #region storage node profile

        /// <summary>
        /// name and description default to empty strings for C# callers that omit them;
        /// creationStrategy is a plain string that this layer does not parse.
        /// </summary>
        public MiveRel.DTO.VirtualVolume.DtoStorageNodeProfile CreateStorageNodeProfile(string storageNodeUid, string creationStrategy, string name = "", string description = "")
        {
            return ClusterService.CreateStorageNodeProfile(storageNodeUid, creationStrategy, name, description);
        }

        /// <summary>
        /// Protocol endpoints are keyed by the target IQN string, while the network-interface pair
        /// below is keyed by IP address.
        /// </summary>
        public void AddProtocolEndpointToStorageNodeProfile(string profileUid, string targetIqn)
        {
            ClusterService.AddProtocolEndpointToStorageNodeProfile(profileUid, targetIqn);
        }

        public void RemoveProtocolEndpointFromStorageNodeProfile(string profileUid, string targetIqn)
        {
            ClusterService.RemoveProtocolEndpointFromStorageNodeProfile(profileUid, targetIqn);
        }

        public void AddNetworkInterfaceToStorageNodeProfile(string profileUid, string ipAddress)
        {
            ClusterService.AddNetworkInterfaceToStorageNodeProfile(profileUid, ipAddress);
        }

        public void RemoveNetworkInterfaceFromStorageNodeProfile(string profileUid, string ipAddress)
        {
            ClusterService.RemoveNetworkInterfaceFromStorageNodeProfile(profileUid, ipAddress);
        }

        /// <summary>
        /// Returns the wrapper's list reference directly.
        /// </summary>
        public System.Collections.Generic.List<MiveRel.DTO.VirtualVolume.DtoNetworkInterfaceProfile> GetStorageNodeProfileNetworkInterfaces(string profileUid)
        {
            return ClusterService.GetStorageNodeProfileNetworkInterfaces(profileUid);
        }

        /// <summary>
        /// usage is a free-form string here; this class gives it no meaning.
        /// </summary>
        public void SetStorageNodeProfileNetworkInterfaceUsage(string profileUid, string netAddress, string usage)
        {
            ClusterService.SetStorageNodeProfileNetworkInterfaceUsage(profileUid, netAddress, usage);
        }

        #endregion

        #region datastore

        /// <summary>
        /// Both uid lists are forwarded by reference, and the size is a long, so values beyond the
        /// int range reach the wrapper intact.
        /// </summary>
        public MiveRel.DTO.VirtualVolume.DtoDatastore CreateDatastore(string name, long sizeInMb,
            System.Collections.Generic.List<string> storageNodeProfileUids,
            System.Collections.Generic.List<string> capabilityProfileUids, string description)
        {
            return ClusterService.CreateDatastore(name, sizeInMb, storageNodeProfileUids, capabilityProfileUids, description);
        }

        public void AddStorageNodeProfileToDatastore(string datastoreUid, string profileUid)
        {
            ClusterService.AddStorageNodeProfileToDatastore(datastoreUid, profileUid);
        }

        #endregion

        #region virtual volume

        /// <summary>
        /// type is a string rather than an enum, so this class accepts any value.
        /// </summary>
        public MiveRel.DTO.VirtualVolume.DtoVirtualVolume CreateVirtualVolume(string name, long sizeInMb, string type, string datastoreUid, string capabilityProfileUid)
        {
            return ClusterService.CreateVirtualVolume(name, sizeInMb, type, datastoreUid, capabilityProfileUid);
        }

        public MiveRel.DTO.VirtualVolume.DtoVirtualVolume GetVirtualVolume(string vvolId)
        {
            return ClusterService.GetVirtualVolume(vvolId);
        }

        /// <summary>
        /// capabilityProfileId is a list, forwarded as one reference in a single wrapper call.
        /// </summary>
        public System.Collections.Generic.List<MiveRel.DTO.VirtualVolume.DtoResourceSpaceStats> GetSpaceStatsForStorageResource(string containerId, System.Collections.Generic.List<string> capabilityProfileId)
        {
            return ClusterService.GetSpaceStatsForStorageResource(containerId, capabilityProfileId);
        }

        /// <summary>
        /// Takes an array of volume ids and returns the single list produced by one wrapper call.
        /// </summary>
        public System.Collections.Generic.List<MiveRel.DTO.VirtualVolume.DtoResourceSpaceStats> GetSpaceStatsForVirtualVolume(string[] vvolId)
        {
            return ClusterService.GetSpaceStatsForVirtualVolume(vvolId);
        }

        public System.Collections.Generic.List<MiveRel.DTO.Server.DtoProtocolEndpoint> GetProtocolEndpoints()
        {
            return ClusterService.GetProtocolEndpoints();
        }

        public System.Collections.Generic.List<string> GetVirtualVolumeUidsByMetadataConstraints(System.Collections.Generic.List<MiveRel.DTO.DtoParameter> metadataConstraints)
        {
            return ClusterService.GetVirtualVolumeUidsByMetadataConstraints(metadataConstraints);
        }

        public System.Collections.Generic.List<MiveRel.DTO.VirtualVolume.DtoCapabilityDescriptor> GetSupportedCapabilityDescriptors()
        {
            return ClusterService.GetSupportedCapabilityDescriptors();
        }

        /// <summary>
        /// Returns a list of handles from the wrapper, while UnbindVirtualVolume below takes only
        /// the id.
        /// </summary>
        public System.Collections.Generic.List<MiveRel.DTO.VirtualVolume.DtoVirtualVolumeHandle> BindVirtualVolume(string vvolId)
        {
            return ClusterService.BindVirtualVolume(vvolId);
        }

        public void UnbindVirtualVolume(string vvolId)
        {
            ClusterService.UnbindVirtualVolume(vvolId);
        }

        #endregion

        #endregion

        #region Cluster state

        /// <summary>
        /// Like the other cluster-state calls, this goes through a new wrapper over the one shared
        /// SwClusterService instance.
        /// </summary>
        public bool IsInitialized()
        {
            return ClusterService.IsInitialized();
        }

        public void ResetClusterState()
        {
            ClusterService.ResetClusterState();
        }

        /// <summary>
        /// The file argument is passed unchanged; nothing here checks that it exists or can be
        /// written.
        /// </summary>
        public void SaveClusterState(string file)
        {
            ClusterService.SaveClusterState(file);
        }

        public void LoadClusterState(string file)
        {
            ClusterService.LoadClusterState(file);
        }

        #endregion

        #region Events subscription

        /// <summary>
        /// The handler goes to a wrapper that this class drops once the call returns; no reference
        /// to the wrapper or the handler is kept here.
        /// </summary>
        public void SubscribeToObjectDatabaseResetEvent(EventHandler databaseResetHandler)
        {
            ClusterService.SubscribeToObjectDatabaseResetEvent(databaseResetHandler);
        }

        public void SubscribeToClusterObjectAddedEvent(EventHandler objectAddedHandler)
        {
            ClusterService.SubscribeToClusterObjectAddedEvent(objectAddedHandler);
        }

        public void SubscribeToClusterObjectUpdatedEvent(EventHandler objectUpdatedHandler)
        {
            ClusterService.SubscribeToClusterObjectUpdatedEvent(objectUpdatedHandler);
        }

        public void SubscribeToClusterObjectRemovedEvent(EventHandler objectRemovedHandler)
        {
            ClusterService.SubscribeToClusterObjectRemovedEvent(objectRemovedHandler);
        }

        #endregion

        #region Object database

        /// <summary>
        /// Returns the revision the wrapper reports at the moment of the call.
        /// </summary>
        public long GetCurrentDbRevision()
        {
            return ClusterService.GetCurrentDbRevision();
        }

        /// <summary>
        /// objectData is typed as the DtoBase base class, so any derived DTO can be passed and is
        /// forwarded without casting.
        /// </summary>
        public void UpdateObject(MiveRel.DTO.DtoBase objectData)
        {
            ClusterService.UpdateObject(objectData);
        }

        public void DeleteObject(string objectUid)
        {
            ClusterService.DeleteObject(objectUid);
        }

        public System.Collections.Generic.List<MiveRel.DTO.DtoParameter> GetMetadata(string objectUid)
        {
            return ClusterService.GetMetadata(objectUid);
        }

        public void UpdateMetadata(string objectUid, System.Collections.Generic.List<MiveRel.DTO.DtoParameter> metadata)
        {
            ClusterService.UpdateMetadata(objectUid, metadata);
        }

        public System.Collections.Generic.List<MiveRel.DTO.DtoParameter> GetObjectInfo(string objectUid)
        {
            return ClusterService.GetObjectInfo(objectUid);
        }

        public System.Collections.Generic.List<MiveRel.DTO.DtoParameter> GetVasaInfo()
        {
            return ClusterService.GetVasaInfo();
        }

        /// <summary>
        /// The MAC string is forwarded as given; no format check happens in this class.
        /// </summary>
        public void ResetVasa(string bindToInterfaceMac)
        {
            ClusterService.ResetVasa(bindToInterfaceMac);
        }

        /// <summary>
        /// Returns the cluster objects as base-type items in the list the wrapper hands back.
        /// </summary>
        public System.Collections.Generic.List<MiveRel.DTO.DtoBase> GetClusterObjects()
        {
            return ClusterService.GetClusterObjects();
        }

        /// <summary>
        /// Register and unregister are separate calls, each on its own new wrapper, so pairing them
        /// is up to the caller.
        /// </summary>
        public void RegisterSession()
        {
            ClusterService.RegisterSession();
        }

        public void UnregisterSession()
        {
            ClusterService.UnregisterSession();
        }

        #endregion
    }
}
