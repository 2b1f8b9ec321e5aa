using System.ServiceModel;
using MiveRel.ClusterService.Common;
using MiveRel.Utils.Log;
using System;

namespace MiveRel.ClusterService
{
    /// <summary>
    /// Stub implementation of the service contract. Most members throw NotImplementedException, so
    /// a caller sees a fault for those operations. DeleteCluster, RegisterSession and
    /// UnregisterSession return without doing anything.
    /// </summary>
    public class SwClusterWebService : ISwClusterService
    {
        /// <summary>
        /// Always null. Callers that read a process id from this property must handle a missing
        /// value.
        /// </summary>
        public string ClusterServicePid { get { return null; } }
        /// <summary>
        /// Always null, so nothing can be logged through this property on this type.
        /// </summary>
        public ILogger LoggerHSHA { get { return null; } }
        #region Authentication

        /// <summary>
        /// Throws instead of returning false. A client that calls this gets an exception, not a
        /// rejected login.
        /// </summary>
        public bool ValidateCredentials(MiveRel.DTO.SwAuthData authData)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Management

        public MiveRel.DTO.SwClusterData CreateCluster(string name, string login, string password)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns without error and without effect. A caller cannot tell this apart from a
        /// successful delete.
        /// </summary>
        public void DeleteCluster(string clusterId)
        {
        }

        /// <summary>
        /// The optional description defaults to an empty string. The call still throws whatever
        /// arguments are given.
        /// </summary>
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
        /// The port is taken separately from ipAddress here, unlike BindClusterNode, which has no
        /// port parameter.
        /// </summary>
        public MiveRel.DTO.VirtualVolume.DtoStorageNode BindStorageNode(string name, string ipAddress, int port, string login, string password, string description = "")
        {
            throw new NotImplementedException();
        }

        public void UnbindStorageNode(string nodeUid)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region capability

        public MiveRel.DTO.VirtualVolume.DtoCapabilityProfile CreateCapabilityProfile(string name, string description)
        {
            throw new NotImplementedException();
        }

        public void AddCapabilityToCapabilityProfile(string profileUid, string capabilityUid,
            System.Collections.Generic.List<MiveRel.DTO.DtoParameter> capabilityConstraints)
        {
            throw new NotImplementedException();
        }

        public void RemoveCapabilityFromCapabilityProfile(string profileUid, string capabilityUid)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region storage node profile

        public MiveRel.DTO.VirtualVolume.DtoStorageNodeProfile CreateStorageNodeProfile(string storageNodeUid, string creationStrategy, string name = "", string description = "")
        {
            throw new NotImplementedException();
        }

        public void AddProtocolEndpointToStorageNodeProfile(string profileUid, string targetIqn)
        {
            throw new NotImplementedException();
        }

        public void RemoveProtocolEndpointFromStorageNodeProfile(string profileUid, string targetIqn)
        {
            throw new NotImplementedException();
        }

        public void AddNetworkInterfaceToStorageNodeProfile(string profileUid, string ipAddress)
        {
            throw new NotImplementedException();
        }

        public void RemoveNetworkInterfaceFromStorageNodeProfile(string profileUid, string ipAddress)
        {
            throw new NotImplementedException();
        }

        public System.Collections.Generic.List<MiveRel.DTO.VirtualVolume.DtoNetworkInterfaceProfile> GetStorageNodeProfileNetworkInterfaces(string profileUid)
        {
            throw new NotImplementedException();
        }

        public void SetStorageNodeProfileNetworkInterfaceUsage(string profileUid, string netAddress, string usage)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region datastore

        /// <summary>
        /// The size is given in megabytes as a long. The profile lists are passed through the
        /// contract unchanged.
        /// </summary>
        public MiveRel.DTO.VirtualVolume.DtoDatastore CreateDatastore(string name, long sizeInMb,
            System.Collections.Generic.List<string> storageNodeProfileUids,
            System.Collections.Generic.List<string> capabilityProfileUids, string description)
        {
            throw new NotImplementedException();
        }

        public void AddStorageNodeProfileToDatastore(string datastoreUid, string profileUid)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region virtual volume

        /// <summary>
        /// Takes the size in megabytes, the same unit as CreateDatastore.
        /// </summary>
        public MiveRel.DTO.VirtualVolume.DtoVirtualVolume CreateVirtualVolume(string name, long sizeInMb, string type, string datastoreUid, string capabilityProfileUid)
        {
            throw new NotImplementedException();
        }

        public MiveRel.DTO.VirtualVolume.DtoVirtualVolume GetVirtualVolume(string vvolId)
        {
            throw new NotImplementedException();
        }

        public System.Collections.Generic.List<MiveRel.DTO.VirtualVolume.DtoResourceSpaceStats> GetSpaceStatsForStorageResource(string containerId, System.Collections.Generic.List<string> capabilityProfileId)
        {
            throw new NotImplementedException();
        }

        public System.Collections.Generic.List<MiveRel.DTO.VirtualVolume.DtoResourceSpaceStats> GetSpaceStatsForVirtualVolume(string[] vvolId)
        {
            throw new NotImplementedException();
        }

        public System.Collections.Generic.List<MiveRel.DTO.Server.DtoProtocolEndpoint> GetProtocolEndpoints()
        {
            throw new NotImplementedException();
        }

        public System.Collections.Generic.List<string> GetVirtualVolumeUidsByMetadataConstraints(System.Collections.Generic.List<MiveRel.DTO.DtoParameter> metadataConstraints)
        {
            throw new NotImplementedException();
        }

        public System.Collections.Generic.List<MiveRel.DTO.VirtualVolume.DtoCapabilityDescriptor> GetSupportedCapabilityDescriptors()
        {
            throw new NotImplementedException();
        }

        public System.Collections.Generic.List<MiveRel.DTO.VirtualVolume.DtoVirtualVolumeHandle> BindVirtualVolume(string vvolId)
        {
            throw new NotImplementedException();
        }

        public void UnbindVirtualVolume(string vvolId)
        {
            throw new NotImplementedException();
        }

        #endregion

        #endregion

        #region Cluster state

        /// <summary>
        /// Throws rather than returning false, so it cannot be used to probe whether the cluster is
        /// ready.
        /// </summary>
        public bool IsInitialized()
        {
            throw new NotImplementedException();
        }

        public void ResetClusterState()
        {
            throw new NotImplementedException();
        }

        public void SaveClusterState(string file)
        {
            throw new NotImplementedException();
        }

        public void LoadClusterState(string file)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Events subscription

        /// <summary>
        /// Every subscription method throws, so no handler passed here is ever attached or raised.
        /// </summary>
        public void SubscribeToObjectDatabaseResetEvent(EventHandler databaseResetHandler)
        {
            throw new NotImplementedException();
        }

        public void SubscribeToClusterObjectAddedEvent(EventHandler objectAddedHandler)
        {
            throw new NotImplementedException();
        }

        public void SubscribeToClusterObjectUpdatedEvent(EventHandler objectUpdatedHandler)
        {
            throw new NotImplementedException();
        }

        public void SubscribeToClusterObjectRemovedEvent(EventHandler objectRemovedHandler)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Object database

        /// <summary>
        /// Throws, so a client polling for revision changes through this endpoint gets a fault on
        /// every call.
        /// </summary>
        public long GetCurrentDbRevision()
        {
            throw new NotImplementedException();
        }

        public void UpdateObject(MiveRel.DTO.DtoBase objectData)
        {
            throw new NotImplementedException();
        }

        public void DeleteObject(string objectUid)
        {
            throw new NotImplementedException();
        }

        public System.Collections.Generic.List<MiveRel.DTO.DtoParameter> GetMetadata(string objectUid)
        {
            throw new NotImplementedException();
        }

        public void UpdateMetadata(string objectUid, System.Collections.Generic.List<MiveRel.DTO.DtoParameter> metadata)
        {
            throw new NotImplementedException();
        }

        public System.Collections.Generic.List<MiveRel.DTO.DtoParameter> GetObjectInfo(string objectUid)
        {
            throw new NotImplementedException();
        }

        public System.Collections.Generic.List<MiveRel.DTO.DtoParameter> GetVasaInfo()
        {
            throw new NotImplementedException();
        }

        public void ResetVasa(string bindToInterfaceMac)
        {
            throw new NotImplementedException();
        }

        public System.Collections.Generic.List<MiveRel.DTO.DtoBase> GetClusterObjects()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns without effect, like UnregisterSession, so session bookkeeping through this
        /// endpoint never fails and never records anything.
        /// </summary>
        public void RegisterSession()
        {
        }

        public void UnregisterSession()
        {
        }

        #endregion
    }
}
