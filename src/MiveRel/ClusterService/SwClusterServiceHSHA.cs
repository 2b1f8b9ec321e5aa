/*
 * Delegates the cluster-service operations to one wrapped SwClusterService instance. Most
 * operations share one shape: a lambda calls the matching SwClusterService method through
 * RunInWorkerThread and returns a new Ok DtoStatus. If the method has a return value, the lambda
 * first stores it as the status's single custom result. The calling side then checks Success(),
 * throws on failure, and otherwise unboxes the first custom result with a direct cast. Void
 * operations return a bare Ok status, so their only visible outcome is whether an exception is
 * raised.
 */
using MiveRel.ClusterService.Common;
using MiveRel.DTO;
using MiveRel.DTO.Server;
using MiveRel.DTO.VirtualVolume;
using MiveRel.Utils.Log;
using System;
using System.Collections.Generic;

namespace MiveRel.ClusterService
{
    /// <summary>
    /// Adapter over SwClusterService: most calls run on its worker thread and turn a failed
    /// DtoStatus into a MiveRelClusterException. The event subscriptions, IsInitialized,
    /// GetClusterObjects, GetCurrentDbRevision and the session calls are passed straight through on
    /// the caller's thread.
    /// </summary>
    public class SwClusterServiceHSHA :ISwClusterService
    {
        /// <summary>
        /// The only field. Every member reads through it, and RunInWorkerThread is called on this
        /// same instance, so the work is scheduled by the service it calls.
        /// </summary>
        private readonly SwClusterService _clusterService;
        /// <summary>
        /// Read from the wrapped service on each access rather than cached, so it always shows what
        /// that instance currently reports.
        /// </summary>
        public string ClusterServicePid { get { return _clusterService.ClusterServicePid; } }

        /// <summary>
        /// Also read through on every access, so swapping the logger inside the wrapped service is
        /// visible here without rebuilding the adapter.
        /// </summary>
        public ILogger LoggerHSHA { get { return _clusterService.LoggerHSHA; } }

        public SwClusterServiceHSHA(SwClusterService clusterService)
        {
            // There is no null check, so a null argument is stored as is and raises
            // NullReferenceException on the first member that touches the field.
            _clusterService = clusterService;
        }

        /// <summary>
        /// A false answer travels as an ordinary value inside an Ok status. An exception is raised
        /// only when the status itself fails Success().
        /// </summary>
        public bool ValidateCredentials(SwAuthData authData)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                // The lambda always starts from Ok, so a status that fails Success() can come only
                // from RunInWorkerThread, not from this code.
                var result1 = new DtoStatus(DtoStatus.EStatus.Ok);
                var res = _clusterService.ValidateCredentials(authData);
                // The key is only a label, because the value is read back by position through
                // CustomResultsFirst. This must stay the only custom result added here, or the
                // read below picks the wrong entry.
                result1.AddCustomResult("ValidateCredentials", res);
                return result1;
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);

            // Unboxes the bool stored above. The types match as long as that entry is the first
            // custom result.
            return (bool)result.CustomResultsFirst.Value;
        }

        /// <summary>
        /// Void operations like this one return a status with no custom result. Success here means
        /// only that RunInWorkerThread reported Ok.
        /// </summary>
        public void ResetClusterState()
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                _clusterService.ResetClusterState();
                return new DtoStatus(DtoStatus.EStatus.Ok);
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);
        }

        /// <summary>
        /// The lambda captures the file argument and forwards it unchanged to the wrapped service
        /// on the worker thread. No path checking happens in this adapter.
        /// </summary>
        public void SaveClusterState(string file)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                _clusterService.SaveClusterState(file);
                return new DtoStatus(DtoStatus.EStatus.Ok);
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);
        }

        /// <summary>
        /// Same shape as SaveClusterState. A failed status is passed into MiveRelClusterException,
        /// so callers read the status details from the exception.
        /// </summary>
        public void LoadClusterState(string file)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                _clusterService.LoadClusterState(file);
                return new DtoStatus(DtoStatus.EStatus.Ok);
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);
        }

        /// <summary>
        /// This call skips RunInWorkerThread and registers the handler on the calling thread.
        /// Nothing here filters a handler that is passed more than once.
        /// </summary>
        public void SubscribeToObjectDatabaseResetEvent(EventHandler databaseResetHandler)
        {
            _clusterService.SubscribeToObjectDatabaseResetEvent(databaseResetHandler);
        }

        /// <summary>
        /// Same pass-through as the other subscription methods: the handler goes straight to the
        /// wrapped service with no DtoStatus check.
        /// </summary>
        public void SubscribeToClusterObjectAddedEvent(EventHandler objectAddedHandler)
        {
            _clusterService.SubscribeToClusterObjectAddedEvent(objectAddedHandler);
        }

        public void SubscribeToClusterObjectUpdatedEvent(EventHandler objectUpdatedHandler)
        {
            _clusterService.SubscribeToClusterObjectUpdatedEvent(objectUpdatedHandler);
        }

        public void SubscribeToClusterObjectRemovedEvent(EventHandler objectRemovedHandler)
        {
            _clusterService.SubscribeToClusterObjectRemovedEvent(objectRemovedHandler);
        }

        /// <summary>
        /// No DtoStatus wrapping here, so whatever the wrapped service returns or throws reaches
        /// the caller unchanged, not as MiveRelClusterException.
        /// </summary>
        public bool IsInitialized()
        {
            return _clusterService.IsInitialized();
        }

        /// <summary>
        /// The revision number is returned directly from the wrapped service on the calling thread,
        /// like IsInitialized.
        /// </summary>
        public long GetCurrentDbRevision()
        {
            return _clusterService.GetCurrentDbRevision();
        }

        /// <summary>
        /// Returns the list reference the wrapped service hands back. This adapter makes no copy,
        /// so the caller gets exactly that object.
        /// </summary>
        public List<DtoBase> GetClusterObjects()
        {
            return _clusterService.GetClusterObjects();
        }

        /// <summary>
        /// The lambda captures name, login and password and forwards them in that order. The
        /// created SwClusterData comes back as the first custom result.
        /// </summary>
        public SwClusterData CreateCluster(string name, string login, string password)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                var result1 = new DtoStatus(DtoStatus.EStatus.Ok);
                var res = _clusterService.CreateCluster(name, login, password);
                result1.AddCustomResult("ClusterData", res);
                return result1;
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);

            // A direct cast, so a value of another type in the first custom result would throw
            // InvalidCastException instead of returning.
            return (SwClusterData)result.CustomResultsFirst.Value;
        }

        /// <summary>
        /// The guid is forwarded unchanged. The only outcomes are a normal return on Ok or a
        /// MiveRelClusterException.
        /// </summary>
        public void DeleteCluster(string guid)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                _clusterService.DeleteCluster(guid);
                return new DtoStatus(DtoStatus.EStatus.Ok);
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);
        }

        public SwClusterNodeData BindClusterNode(string name, string ipAddress, string login, string password, string description = "")
        {
            throw new NotImplementedException();
        }

        public void UnbindClusterNode(string nodeUid)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// All six arguments go to the wrapped method in the same order, including description,
        /// which defaults to an empty string when omitted.
        /// </summary>
        public DtoStorageNode BindStorageNode(string name, string ipAddress, int port, string login, string password, string description = "")
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                var result1 = new DtoStatus(DtoStatus.EStatus.Ok);
                var res = _clusterService.BindStorageNode(name, ipAddress, port, login, password, description);
                // The stored node is read back below by position, not by this key.
                result1.AddCustomResult("DtoStorageNode", res);
                return result1;
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);

            return (DtoStorageNode)result.CustomResultsFirst.Value;
        }

        /// <summary>
        /// Mirrors BindStorageNode but returns nothing. Success carries no data beyond the absence
        /// of an exception.
        /// </summary>
        public void UnbindStorageNode(string nodeUid)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                _clusterService.UnbindStorageNode(nodeUid);
                return new DtoStatus(DtoStatus.EStatus.Ok);
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);
        }

        /// <summary>
        /// Returns the new profile through the single custom result, following the same
        /// pack-then-cast round trip as CreateCluster.
        /// </summary>
        public DtoCapabilityProfile CreateCapabilityProfile(string name, string description)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                var result1 = new DtoStatus(DtoStatus.EStatus.Ok);
                var res = _clusterService.CreateCapabilityProfile(name, description);
                result1.AddCustomResult("CapabilityProfileData", res);
                return result1;
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);

            return (DtoCapabilityProfile)result.CustomResultsFirst.Value;
        }

        /// <summary>
        /// The lambda captures capabilityConstraints, so the worker thread reads the same list
        /// instance the caller passed. No copy is made here.
        /// </summary>
        public void AddCapabilityToCapabilityProfile(string profileUid, string capabilityUid, List<DtoParameter> capabilityConstraints)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                _clusterService.AddCapabilityToCapabilityProfile(profileUid, capabilityUid, capabilityConstraints);
                return new DtoStatus(DtoStatus.EStatus.Ok);
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);
        }

        /// <summary>
        /// Both UIDs are forwarded as given. This adapter does not check whether the capability was
        /// ever added to the profile.
        /// </summary>
        public void RemoveCapabilityFromCapabilityProfile(string profileUid, string capabilityUid)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                _clusterService.RemoveCapabilityFromCapabilityProfile(profileUid, capabilityUid);
                return new DtoStatus(DtoStatus.EStatus.Ok);
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);
        }

        /// <summary>
        /// name and description default to empty strings and are forwarded even when empty, so the
        /// wrapped service decides what an empty value means.
        /// </summary>
        public DtoStorageNodeProfile CreateStorageNodeProfile(string storageNodeUid, string creationStrategy, string name = "", string description = "")
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                var result1 = new DtoStatus(DtoStatus.EStatus.Ok);
                var res = _clusterService.CreateStorageNodeProfile(storageNodeUid, creationStrategy, name, description);
                result1.AddCustomResult("DtoStorageNodeProfile", res);
                return result1;
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);

            return (DtoStorageNodeProfile)result.CustomResultsFirst.Value;
        }

        /// <summary>
        /// targetIqn is passed through untouched. The add and remove variants differ only in which
        /// wrapped method the lambda calls.
        /// </summary>
        public void AddProtocolEndpointToStorageNodeProfile(string profileUid, string targetIqn)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                _clusterService.AddProtocolEndpointToStorageNodeProfile(profileUid, targetIqn);
                return new DtoStatus(DtoStatus.EStatus.Ok);
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);
        }

        public void RemoveProtocolEndpointFromStorageNodeProfile(string profileUid, string targetIqn)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                _clusterService.RemoveProtocolEndpointFromStorageNodeProfile(profileUid, targetIqn);
                return new DtoStatus(DtoStatus.EStatus.Ok);
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);
        }

        /// <summary>
        /// ipAddress is forwarded as a plain string, with no parsing or format check in this
        /// adapter.
        /// </summary>
        public void AddNetworkInterfaceToStorageNodeProfile(string profileUid, string ipAddress)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                _clusterService.AddNetworkInterfaceToStorageNodeProfile(profileUid, ipAddress);
                return new DtoStatus(DtoStatus.EStatus.Ok);
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);
        }

        public void RemoveNetworkInterfaceFromStorageNodeProfile(string profileUid, string ipAddress)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                _clusterService.RemoveNetworkInterfaceFromStorageNodeProfile(profileUid, ipAddress);
                return new DtoStatus(DtoStatus.EStatus.Ok);
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);
        }

        /// <summary>
        /// The list is produced on the worker thread and carried back inside the status as its
        /// first custom result.
        /// </summary>
        public List<DtoNetworkInterfaceProfile> GetStorageNodeProfileNetworkInterfaces(string profileUid)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                var result1 = new DtoStatus(DtoStatus.EStatus.Ok);
                var res = _clusterService.GetStorageNodeProfileNetworkInterfaces(profileUid);
                result1.AddCustomResult("DtoNetworkInterfaceProfiles", res);
                return result1;
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);

            // List is a reference type, so a null returned by the wrapped method casts to null
            // here without error, and callers may receive null on an Ok status.
            return (List<DtoNetworkInterfaceProfile>)result.CustomResultsFirst.Value;
        }

        /// <summary>
        /// All three strings go through unchanged, with no check in this adapter that usage holds
        /// any particular value.
        /// </summary>
        public void SetStorageNodeProfileNetworkInterfaceUsage(string profileUid, string netAddress, string usage)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                _clusterService.SetStorageNodeProfileNetworkInterfaceUsage(profileUid, netAddress, usage);
                return new DtoStatus(DtoStatus.EStatus.Ok);
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);
        }

        /// <summary>
        /// sizeInMb is forwarded with no range check here, so zero or negative sizes reach the
        /// wrapped service as given. Both UID lists are captured by reference.
        /// </summary>
        public DtoDatastore CreateDatastore(string name, long sizeInMb, List<string> storageNodeProfileUids, List<string> capabilityProfileUids, string description)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                var result1 = new DtoStatus(DtoStatus.EStatus.Ok);
                var res = _clusterService.CreateDatastore(name, sizeInMb, storageNodeProfileUids, capabilityProfileUids, description);
                result1.AddCustomResult("DtoDatastore", res);
                return result1;
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);

            return (DtoDatastore)result.CustomResultsFirst.Value;
        }

        /// <summary>
        /// Links a profile to a datastore by UID only. No data comes back, so callers learn the
        /// outcome only through the absence of an exception.
        /// </summary>
        public void AddStorageNodeProfileToDatastore(string datastoreUid, string profileUid)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                _clusterService.AddStorageNodeProfileToDatastore(datastoreUid, profileUid);
                return new DtoStatus(DtoStatus.EStatus.Ok);
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);
        }

        /// <summary>
        /// Uses the same size and UID forwarding as CreateDatastore. The created volume is the
        /// first custom result.
        /// </summary>
        public DtoVirtualVolume CreateVirtualVolume(string name, long sizeInMb, string type, string datastoreUid, string capabilityProfileUid)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                var result1 = new DtoStatus(DtoStatus.EStatus.Ok);
                var res = _clusterService.CreateVirtualVolume(name, sizeInMb, type, datastoreUid, capabilityProfileUid);
                result1.AddCustomResult("DtoVirtualVolume", res);
                return result1;
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);

            return (DtoVirtualVolume)result.CustomResultsFirst.Value;
        }

        /// <summary>
        /// Unlike GetClusterObjects, this read runs through the worker thread and the status check.
        /// </summary>
        public DtoVirtualVolume GetVirtualVolume(string vvolId)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                var result1 = new DtoStatus(DtoStatus.EStatus.Ok);
                var res = _clusterService.GetVirtualVolume(vvolId);
                result1.AddCustomResult("DtoVirtualVolume", res);
                return result1;
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);

            return (DtoVirtualVolume)result.CustomResultsFirst.Value;
        }

        /// <summary>
        /// capabilityProfileId is a list despite its singular name, and is forwarded as is.
        /// </summary>
        public List<DtoResourceSpaceStats> GetSpaceStatsForStorageResource(string containerId, List<string> capabilityProfileId)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                var result1 = new DtoStatus(DtoStatus.EStatus.Ok);
                var res = _clusterService.GetSpaceStatsForStorageResource(containerId, capabilityProfileId);
                result1.AddCustomResult("DtoResourceSpaceStats", res);
                return result1;
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);

            return (List<DtoResourceSpaceStats>)result.CustomResultsFirst.Value;
        }

        /// <summary>
        /// The array of volume IDs is captured and passed through, so an empty array reaches the
        /// wrapped service unchanged.
        /// </summary>
        public List<DtoResourceSpaceStats> GetSpaceStatsForVirtualVolume(string[] vvolId)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                var result1 = new DtoStatus(DtoStatus.EStatus.Ok);
                var res = _clusterService.GetSpaceStatsForVirtualVolume(vvolId);
                result1.AddCustomResult("DtoResourceSpaceStats", res);
                return result1;
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);

            return (List<DtoResourceSpaceStats>)result.CustomResultsFirst.Value;
        }

        /// <summary>
        /// Takes no arguments, yet still runs on the worker thread, so even this read goes through
        /// the status check.
        /// </summary>
        public List<DtoProtocolEndpoint> GetProtocolEndpoints()
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                var result1 = new DtoStatus(DtoStatus.EStatus.Ok);
                var res = _clusterService.GetProtocolEndpoints();
                result1.AddCustomResult("DtoProtocolEndpoint", res);
                return result1;
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);

            return (List<DtoProtocolEndpoint>)result.CustomResultsFirst.Value;
        }

        /// <summary>
        /// The key string does not match the returned type. Only the entry's first position matters
        /// for the cast below.
        /// </summary>
        public List<string> GetVirtualVolumeUidsByMetadataConstraints(List<DtoParameter> metadataConstraints)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                var result1 = new DtoStatus(DtoStatus.EStatus.Ok);
                var res = _clusterService.GetVirtualVolumeUidsByMetadataConstraints(metadataConstraints);
                result1.AddCustomResult("objectUidsByType", res);
                return result1;
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);

            return (List<string>)result.CustomResultsFirst.Value;
        }

        /// <summary>
        /// The descriptor list is carried back the same way as the other list-returning calls.
        /// </summary>
        public List<DtoCapabilityDescriptor> GetSupportedCapabilityDescriptors()
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                var result1 = new DtoStatus(DtoStatus.EStatus.Ok);
                var res = _clusterService.GetSupportedCapabilityDescriptors();
                result1.AddCustomResult("capabilityDescriptors", res);
                return result1;
            });
            if (!result.Success())
                throw new MiveRelClusterException(result);

            return (List<DtoCapabilityDescriptor>)result.CustomResultsFirst.Value;
        }

        /// <summary>
        /// A single volume ID returns a list of handles, read back as the status's first custom
        /// result.
        /// </summary>
        public List<DtoVirtualVolumeHandle> BindVirtualVolume(string vvolId)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                var result1 = new DtoStatus(DtoStatus.EStatus.Ok);
                var res = _clusterService.BindVirtualVolume(vvolId);
                result1.AddCustomResult("virtualVolumeHandles", res);
                return result1;
            });
            if (!result.Success())
                throw new MiveRelClusterException(result);

            return (List<DtoVirtualVolumeHandle>)result.CustomResultsFirst.Value;
        }

        /// <summary>
        /// The void counterpart of BindVirtualVolume, with the same failure path.
        /// </summary>
        public void UnbindVirtualVolume(string vvolId)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                _clusterService.UnbindVirtualVolume(vvolId);
                return new DtoStatus(DtoStatus.EStatus.Ok);
            });
            if (!result.Success())
                throw new MiveRelClusterException(result);
        }

        /// <summary>
        /// The DTO is handed to the worker thread by reference. This adapter neither inspects nor
        /// copies it.
        /// </summary>
        public void UpdateObject(DtoBase objectData)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                _clusterService.UpdateObject(objectData);
                return new DtoStatus(DtoStatus.EStatus.Ok);
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);
        }

        /// <summary>
        /// Deletes by UID alone. Any type-specific handling happens in the wrapped service, not
        /// here.
        /// </summary>
        public void DeleteObject(string objectUid)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                _clusterService.DeleteObject(objectUid);
                return new DtoStatus(DtoStatus.EStatus.Ok);
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);
        }

        /// <summary>
        /// Returns the metadata list as the first custom result. Because the cast is direct,
        /// callers must handle a null list if the wrapped method returns one.
        /// </summary>
        public List<DtoParameter> GetMetadata(string objectUid)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                var result1 = new DtoStatus(DtoStatus.EStatus.Ok);
                var res = _clusterService.GetMetadata(objectUid);
                result1.AddCustomResult("metadata", res);
                return result1;
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);

            return (List<DtoParameter>)result.CustomResultsFirst.Value;
        }

        /// <summary>
        /// The metadata list is captured by reference and forwarded with objectUid in that order.
        /// </summary>
        public void UpdateMetadata(string objectUid, List<DtoParameter> metadata)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                _clusterService.UpdateMetadata(objectUid, metadata);
                return new DtoStatus(DtoStatus.EStatus.Ok);
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);
        }

        /// <summary>
        /// Uses the same round trip as GetMetadata, with a different label key that plays no part
        /// in reading the value back.
        /// </summary>
        public List<DtoParameter> GetObjectInfo(string objectUid)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                var result1 = new DtoStatus(DtoStatus.EStatus.Ok);
                var res = _clusterService.GetObjectInfo(objectUid);
                result1.AddCustomResult("objectInfo", res);
                return result1;
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);

            return (List<DtoParameter>)result.CustomResultsFirst.Value;
        }

        /// <summary>
        /// Takes no arguments. The parameter list comes back through the first custom result.
        /// </summary>
        public List<DtoParameter> GetVasaInfo()
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                var result1 = new DtoStatus(DtoStatus.EStatus.Ok);
                var res = _clusterService.GetVasaInfo();
                result1.AddCustomResult("vasaInfo", res);
                return result1;
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);

            return (List<DtoParameter>)result.CustomResultsFirst.Value;
        }

        /// <summary>
        /// The interface identifier string is forwarded unchanged to the wrapped service on the
        /// worker thread.
        /// </summary>
        public void ResetVasa(string bindToInterfaceMac)
        {
            var result = _clusterService.RunInWorkerThread(() =>
            {
                _clusterService.ResetVasa(bindToInterfaceMac);
                return new DtoStatus(DtoStatus.EStatus.Ok);
            });

            if (!result.Success())
                throw new MiveRelClusterException(result);
        }

        /// <summary>
        /// Session calls run directly on the calling thread, without RunInWorkerThread or a status
        /// check.
        /// </summary>
        public void RegisterSession()
        {
            _clusterService.RegisterSession();
        }

        /// <summary>
        /// Pairs with RegisterSession and is forwarded the same way, so any exception from the
        /// wrapped call reaches the caller directly.
        /// </summary>
        public void UnregisterSession()
        {
            _clusterService.UnregisterSession();
        }
    }
}
