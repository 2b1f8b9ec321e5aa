using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using MiveRel.ClusterService.Common.PersistStorage;
using MiveRel.Utils.Log;
using MiveRel.VirtualVolumes.Capabilities;
using MiveRel.VirtualVolumes.Common.Component;
using MiveRel.VirtualVolumes.Common.Exceptions;
using MiveRel.VirtualVolumes.Common.PersistStorage;
using MiveRel.VirtualVolumes.Common.Uid;
using MiveRel.VirtualVolumes.Security.Authentication;
using MiveRel.VirtualVolumes.Server;

namespace MiveRel.VirtualVolumes
{
    /// <summary>
    /// Entry point of the virtual volumes component: storage nodes, capability profiles, storage
    /// node profiles, datastores and virtual volumes are reached through it.
    /// </summary>
    public static class VirtualVolumesComponent
    {
        /// <summary>
        /// Logger shared by every object of the component.
        /// </summary>
        public static ILogger Logger
        {
            get { return LogManager.GetLogger(); }
        }

        /// <summary>
        /// Installs the controller and the persist storage (null gives the defaults) and, with
        /// loadState, loads the objects from the storage. Managers load in dependency order, since
        /// each later one looks up objects of the earlier ones.
        /// </summary>
        public static void Initialize(IMiveRelXComponent controller, IPersistStorage storage, bool loadState)
        {
            MiveRelControllerManager.Initialize(controller);
            PersistStorageManager.Initialize(storage);

            if (!loadState)
            {
                return;
            }

            IPersistStorage persistStorage = PersistStorageManager.Instance.GetStorage();
            CapabilityProfilesManager.Instance.LoadState(persistStorage);
            StorageNodesManager.Instance.LoadState(persistStorage);
            StorageNodeProfilesManager.Instance.LoadState(persistStorage);
            DatastoresManager.Instance.LoadState(persistStorage);
            VirtualVolumesManager.Instance.LoadState(persistStorage);

            Logger.Info("Virtual volumes component initialized.");
        }

        /// <summary>
        /// Drops every object held in memory together with the controller and the persist storage;
        /// the stored objects stay.
        /// </summary>
        public static void Reset()
        {
            VirtualVolumesManager.Instance.Reset();
            DatastoresManager.Instance.Reset();
            StorageNodeProfilesManager.Instance.Reset();
            StorageNodesManager.Instance.Reset();
            CapabilityProfilesManager.Instance.Reset();

            MiveRelControllerManager.Instance.Reset();
            PersistStorageManager.Instance.Reset();
        }

        public static void Uninitialize()
        {
            Reset();
        }

        public static IStorageNode BindStorageNode(string name, string ipAddress, int port, AuthenticationData authenticationData, string description)
        {
            return StorageNodesManager.Instance.BindStorageNode(IPAddress.Parse(ipAddress), port, authenticationData, name, description);
        }

        public static void UnbindStorageNode(string storageNodeUid)
        {
            StorageNodesManager.Instance.UnbindStorageNode(new StorageNodeUid(storageNodeUid));
        }

        public static List<IStorageNode> GetStorageNodes()
        {
            return StorageNodesManager.Instance.Nodes.Cast<IStorageNode>().ToList();
        }

        public static ICapabilityProfile CreateCapabilityProfile(string name, string description)
        {
            return CapabilityProfilesManager.Instance.CreateProfile(name, description);
        }

        /// <summary>
        /// Null when no profile has the uid.
        /// </summary>
        public static ICapabilityProfile GetCapabilityProfile(string profileUid)
        {
            return CapabilityProfilesManager.Instance.GetProfile(profileUid);
        }

        public static List<ICapabilityDescriptor> GetSupportedCapabilityDescriptors()
        {
            return CapabilityDescriptorsProvider.GetCapabilities().Cast<ICapabilityDescriptor>().ToList();
        }

        public static IStorageNodeProfile CreateStorageNodeProfile(string storageNodeUid,
            EStorageNodeProfileContentLoadStrategy loadStrategy, string name, string description)
        {
            return StorageNodeProfilesManager.Instance.CreateProfile(storageNodeUid, loadStrategy, name, description);
        }

        /// <summary>
        /// Null when no profile has the uid.
        /// </summary>
        public static IStorageNodeProfile GetStorageNodeProfile(string profileUid)
        {
            return StorageNodeProfilesManager.Instance.GetProfile(profileUid);
        }

        public static IDatastore CreateDatastore(string name, string description, long sizeInMb,
            List<string> storageNodeProfileUids, List<string> capabilityProfileUids)
        {
            return DatastoresManager.Instance.CreateDatastore(name, description, sizeInMb,
                storageNodeProfileUids, capabilityProfileUids, EDatastoreClientType.VmWare);
        }

        /// <summary>
        /// Null when no datastore has the uid.
        /// </summary>
        public static IDatastore GetDatastore(string datastoreUid)
        {
            return DatastoresManager.Instance.GetDatastore(datastoreUid);
        }

        /// <summary>
        /// The type names a usage scenario. Without a capability profile, or with the "no
        /// requirements" profile, the datastore's default profile is used.
        /// </summary>
        public static IVirtualVolume CreateVirtualVolume(string name, long sizeInMb, string type, string datastoreUid, string capabilityProfileUid)
        {
            var usageScenario = (EVirtualVolumeUsageScenario)Enum.Parse(typeof(EVirtualVolumeUsageScenario), type, true);

            Datastore datastore = DatastoresManager.Instance.GetDatastore(datastoreUid);
            if (datastore == null)
            {
                throw new VVolObjectNotFoundException(string.Format("Data store object with uid ({0}) not found", datastoreUid));
            }

            ICapabilityProfile capabilityProfile;
            if (string.IsNullOrEmpty(capabilityProfileUid) || capabilityProfileUid.Equals(CapabilityProfile.DefaultCapabilityProfileUid, StringComparison.OrdinalIgnoreCase))
            {
                capabilityProfile = datastore.DefaultDatastoreProfile();
            }
            else
            {
                capabilityProfile = CapabilityProfilesManager.Instance.GetProfile(capabilityProfileUid);
                if (capabilityProfile == null)
                {
                    throw new VVolObjectNotFoundException(string.Format("Capability profile object with uid ({0}) not found", capabilityProfileUid));
                }
            }

            return datastore.CreateVolume(name, sizeInMb, usageScenario, capabilityProfile);
        }

        /// <summary>
        /// Null when no volume has the uid.
        /// </summary>
        public static IVirtualVolume GetVirtualVolume(string volumeUid)
        {
            return VirtualVolumesManager.Instance.GetVolume(volumeUid);
        }

        /// <summary>
        /// The datastore's space is that of the storage spaces of its storage node profiles, each
        /// space of a node counted once. One entry is given for the datastore itself, or one per
        /// capability profile when they are named.
        /// </summary>
        public static List<IResourceSpaceStats> GetSpaceStatsForStorageResource(string containerId, List<string> capabilityProfileIds)
        {
            Datastore datastore = DatastoresManager.Instance.GetDatastore(containerId);
            if (datastore == null)
            {
                throw new VVolObjectNotFoundException(string.Format("Data store object with uid ({0}) not found", containerId));
            }

            List<IStorageSpace> spaces = datastore.StorageNodes
                .SelectMany(nodeProfile => nodeProfile.StorageSpaces.Cast<IStorageSpace>()
                    .Select(space => new { NodeUid = nodeProfile.StorageNode.Uid.ToString(), Space = space }))
                .GroupBy(entry => entry.NodeUid + "/" + entry.Space.Name).Select(group => group.First().Space).ToList();
            int sizeMb = spaces.Sum(space => space.SizeMB);
            int availSpaceMb = spaces.Sum(space => space.AvailSpaceMB);

            List<string> objectIds = capabilityProfileIds ?? new List<string> { containerId };
            return objectIds.Select(objectId => (IResourceSpaceStats)new ResourceSpaceStats(objectId, sizeMb, availSpaceMb)).ToList();
        }

        /// <summary>
        /// A volume's space is its whole size, all of it committed.
        /// </summary>
        public static List<IResourceSpaceStats> GetSpaceStatsForVirtualVolume(string[] volumeUids)
        {
            var result = new List<IResourceSpaceStats>(volumeUids.Length);
            foreach (string volumeUid in volumeUids)
            {
                VirtualVolume volume = VirtualVolumesManager.Instance.GetVolume(volumeUid);
                if (volume == null)
                {
                    throw new VVolObjectNotFoundException(string.Format("Virtual volume object with uid ({0}) not found", volumeUid));
                }

                result.Add(new ResourceSpaceStats(volume.Uid.ToString(), (int)volume.Size, 0));
            }

            return result;
        }

        /// <summary>
        /// Protocol endpoints of every active storage node.
        /// </summary>
        public static List<IProtocolEndpoint> GetProtocolEndpoints()
        {
            return StorageNodesManager.Instance.Nodes
                .Where(node => node.IsActive() && node.ProtocolEndpoints != null)
                .SelectMany(node => node.ProtocolEndpoints).ToList();
        }

        /// <summary>
        /// Deletes a virtual volume, datastore, storage node profile or capability profile, or
        /// unbinds a storage node, whichever has the uid.
        /// </summary>
        public static void DeleteObject(string objectUid)
        {
            VirtualVolume volume = VirtualVolumesManager.Instance.GetVolume(objectUid);
            if (volume != null)
            {
                volume.DataStore.DeleteVolume(volume);
                return;
            }

            Datastore datastore = DatastoresManager.Instance.GetDatastore(objectUid);
            if (datastore != null)
            {
                DatastoresManager.Instance.DeleteDatastore(datastore.Uid);
                return;
            }

            StorageNodeProfile nodeProfile = StorageNodeProfilesManager.Instance.GetProfile(objectUid);
            if (nodeProfile != null)
            {
                StorageNodeProfilesManager.Instance.DeleteProfile(nodeProfile.Uid);
                return;
            }

            CapabilityProfile capabilityProfile = CapabilityProfilesManager.Instance.GetProfile(objectUid);
            if (capabilityProfile != null)
            {
                CapabilityProfilesManager.Instance.DeleteProfile(capabilityProfile.Uid);
                return;
            }

            StorageNode node = StorageNodesManager.Instance.GetStorageNode(objectUid);
            if (node != null)
            {
                StorageNodesManager.Instance.UnbindStorageNode((StorageNodeUid)node.Uid);
                return;
            }

            throw new VVolObjectNotFoundException(string.Format("Object with uid:({0}) not found", objectUid));
        }
    }
}
