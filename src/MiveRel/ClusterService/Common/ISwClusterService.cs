/*
 * Declares the cluster service contract, where only members marked OperationContract are exposed
 * by WCF: credential checks, cluster state reset, save and load, revision and object queries,
 * creating and binding storage nodes, profiles, datastores and virtual volumes, metadata, and
 * session registration. Objects are addressed by uid strings and exchanged as DTO types. The
 * Subscribe methods take EventHandler delegates, which SOAP cannot serialize, so they and the
 * properties carry no OperationContract.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using MiveRel.DTO;
using MiveRel.DTO.Server;
using MiveRel.DTO.VirtualVolume;
using MiveRel.Utils.Log;

namespace MiveRel.ClusterService.Common
{
    /// <summary>
    /// The cluster service's operations, served over SOAP and called in-process by the plug-ins.
    /// The event subscriptions and the two properties are in-process only.
    /// </summary>
    [ServiceContract]
    public interface ISwClusterService
    {
        string ClusterServicePid { get; }

        ILogger LoggerHSHA { get; }

        [OperationContract]
        bool ValidateCredentials(SwAuthData authData);

        [OperationContract]
        void ResetClusterState();

        [OperationContract]
        void SaveClusterState(string file);

        [OperationContract]
        void LoadClusterState(string file);

        /// <summary>
        /// The handler is typed as plain EventHandler, so any payload reaches the subscriber as
        /// EventArgs and must be cast to reach the object it carries.
        /// </summary>
        void SubscribeToObjectDatabaseResetEvent(EventHandler databaseResetHandler);

        void SubscribeToClusterObjectAddedEvent(EventHandler objectAddedHandler);

        void SubscribeToClusterObjectUpdatedEvent(EventHandler objectUpdatedHandler);

        void SubscribeToClusterObjectRemovedEvent(EventHandler objectRemovedHandler);

        /// <summary>
        /// SwordfishPlugin.IsClusterServiceInitialized forwards here once the plug-in holds a
        /// service reference, so its answer is exactly this method's result.
        /// </summary>
        [OperationContract]
        bool IsInitialized();

        [OperationContract]
        long GetCurrentDbRevision();

        [OperationContract]
        List<DtoBase> GetClusterObjects();

        [OperationContract]
        SwClusterData CreateCluster(string name, string login, string password);

        [OperationContract]
        void DeleteCluster(string guid);

        /// <summary>
        /// The description is optional only for in-process C# callers, because C# fills in the
        /// empty-string default at each call site.
        /// </summary>
        [OperationContract]
        DtoStorageNode BindStorageNode(string name, string ipAddress, int port, string login, string password, string description = "");

        [OperationContract]
        void UnbindStorageNode(string nodeUid);

        [OperationContract]
        DtoCapabilityProfile CreateCapabilityProfile(string name, string description);

        [OperationContract]
        void AddCapabilityToCapabilityProfile(string profileUid, string capabilityUid, List<DtoParameter> capabilityConstraints);

        [OperationContract]
        void RemoveCapabilityFromCapabilityProfile(string profileUid, string capabilityUid);

        /// <summary>
        /// The name and description fall back to empty strings in the same way; the storage node
        /// uid and the creation strategy must always be given.
        /// </summary>
        [OperationContract]
        DtoStorageNodeProfile CreateStorageNodeProfile(string storageNodeUid, string creationStrategy, string name = "", string description = "");

        [OperationContract]
        void AddProtocolEndpointToStorageNodeProfile(string profileUid, string targetIqn);

        [OperationContract]
        void RemoveProtocolEndpointFromStorageNodeProfile(string profileUid, string targetIqn);

        [OperationContract]
        void AddNetworkInterfaceToStorageNodeProfile(string profileUid, string ipAddress);

        [OperationContract]
        void RemoveNetworkInterfaceFromStorageNodeProfile(string profileUid, string ipAddress);

        [OperationContract]
        List<DtoNetworkInterfaceProfile> GetStorageNodeProfileNetworkInterfaces(string profileUid);

        [OperationContract]
        void SetStorageNodeProfileNetworkInterfaceUsage(string profileUid, string netAddress, string usage);

        /// <summary>
        /// Storage node profiles and capability profiles are passed as lists of uids, and the size
        /// is a whole number of megabytes held in a long.
        /// </summary>
        [OperationContract]
        DtoDatastore CreateDatastore(string name, long sizeInMb, List<string> storageNodeProfileUids, List<string> capabilityProfileUids, string description);

        [OperationContract]
        void AddStorageNodeProfileToDatastore(string datastoreUid, string profileUid);

        [OperationContract]
        DtoVirtualVolume CreateVirtualVolume(string name, long sizeInMb, string type, string datastoreUid, string capabilityProfileUid);

        [OperationContract]
        DtoVirtualVolume GetVirtualVolume(string vvolId);

        [OperationContract]
        List<DtoResourceSpaceStats> GetSpaceStatsForStorageResource(string containerId, List<string> capabilityProfileId);

        [OperationContract]
        List<DtoResourceSpaceStats> GetSpaceStatsForVirtualVolume(string[] vvolId);

        [OperationContract]
        List<DtoProtocolEndpoint> GetProtocolEndpoints();

        /// <summary>
        /// Returns only matching uids; callers needing the volumes themselves look each one up, for
        /// example with GetVirtualVolume.
        /// </summary>
        [OperationContract]
        List<string> GetVirtualVolumeUidsByMetadataConstraints(List<DtoParameter> metadataConstraints);

        [OperationContract]
        List<DtoCapabilityDescriptor> GetSupportedCapabilityDescriptors();

        [OperationContract]
        List<DtoVirtualVolumeHandle> BindVirtualVolume(string vvolId);

        [OperationContract]
        void UnbindVirtualVolume(string vvolId);

        [OperationContract]
        void UpdateObject(DtoBase objectData);

        [OperationContract]
        void DeleteObject(string objectUid);

        [OperationContract]
        List<DtoParameter> GetMetadata(string objectUid);

        [OperationContract]
        void UpdateMetadata(string objectUid, List<DtoParameter> metadata);

        [OperationContract]
        List<DtoParameter> GetObjectInfo(string objectUid);

        [OperationContract]
        List<DtoParameter> GetVasaInfo();

        [OperationContract]
        void ResetVasa(string bindToInterfaceMac);

        [OperationContract]
        void RegisterSession();

        [OperationContract]
        void UnregisterSession();
    }
}
