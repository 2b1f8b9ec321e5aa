/*
 * Keeps the process-wide registry of bound storage nodes and mirrors each change to persistent
 * storage. Binding builds a node from an address and port and initializes it, then rejects it if
 * it is inactive or its Uid is already registered; otherwise it adds and saves the node. Unbinding
 * deletes the node, drops it from the list and removes its record by Uid string.
 * StorageNodeProfilesManager looks nodes up here when creating profiles, and LoadState rebuilds
 * the whole registry from storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiveRel.ClusterService.Common.PersistStorage;
using MiveRel.DTO.VirtualVolume;
using MiveRel.Utils.Log;
using MiveRel.VirtualVolumes.Common;
using MiveRel.VirtualVolumes.Common.Exceptions;
using MiveRel.VirtualVolumes.Common.PersistStorage;
using MiveRel.VirtualVolumes.Common.Uid;
using MiveRel.VirtualVolumes.Security.Authentication;
using MiveRel.VirtualVolumes.Server;

namespace MiveRel.VirtualVolumes
{
    internal sealed class StorageNodesManager
    {
        private static readonly object _syncObj = new object();
        private static StorageNodesManager _instance;
        /// <summary>
        /// Read from VirtualVolumesComponent on each use rather than cached.
        /// </summary>
        private ILogger _logger
        {
            get { return VirtualVolumesComponent.Logger; }
        }

        private StorageNodes _registeredNodes = new StorageNodes();

        private StorageNodesManager()
        {
        }


        public static StorageNodesManager Instance
        { 
            get
            {
                if (_instance == null)
                {
                    lock (_syncObj)
                    {
                        if (_instance == null)
                        {
                            _instance = new StorageNodesManager();
                        }
                    }
                }
                return _instance;
            }
        }

        
        /// <summary>
        /// Returns the live collection itself, not a copy, so changes made through it affect the
        /// registry.
        /// </summary>
        public StorageNodes Nodes
        {
            get { return _registeredNodes; }
        }


        public void Reset()
        {
            _registeredNodes = new StorageNodes();
        }


        public StorageNode GetStorageNode(ObjectUid storageNodeUid)
        {
            return _registeredNodes.Find(node => node.Uid.Equals(storageNodeUid));
        }


        public StorageNode GetStorageNode(string storageNodeUid)
        {
            return _registeredNodes.Find(node => node.Uid.Equals(storageNodeUid));
        }


        /// <summary>
        /// Keeps the nodes for which IsContainsDevice holds for the uid list, and concatenates what
        /// each returns from GetDevices, in node order.
        /// </summary>
        public List<ScsiDevice> GetDevices(List<string> deviceUids)
        {
            return _registeredNodes
                .Where(node => node.IsContainsDevice(deviceUids))
                .SelectMany(node => node.GetDevices(deviceUids)).ToList();
        }


        /// <summary>
        /// Throws VVolObjectNotFoundException for an unknown uid; the node's own Delete runs before
        /// the node is removed from the list and from storage.
        /// </summary>
        public void UnbindStorageNode(StorageNodeUid nodeUid)
        {
            StorageNode node = GetStorageNode(nodeUid);
            if (node == null)
            {
                throw new VVolObjectNotFoundException(nodeUid);
            }

            if (!IsStorageNodeUnused(node))
            {
                throw new VVolObjectIsUsedException(node.Uid);
            }

            node.Delete();
            _registeredNodes.Remove(node);
            OnStorageNodeRemoved(node);
        }


        public IStorageNode BindStorageNode(System.Net.IPAddress address, int portNumber,
            AuthenticationData authData, string name = "", string description = "")
        {
            // The service is built with the given port and with
            // StorageService.DefaultIscsiPortNumber as its third argument.
            StorageNode node = new StorageNode(new StorageService(address, portNumber, StorageService.DefaultIscsiPortNumber), authData);

            node.SetName(name);
            node.SetDescription(description);
            node.Initialize(true);

            // The activity and duplicate checks run after Initialize; either failure logs the
            // message and throws InvalidOperationException before anything is registered or saved.
            if (!node.IsActive())
            {                
                var errorMessage = string.Format(
                    "Bind of the storage node ({0}:{1}) cannot be completed as the storage node not available or invalid.",
                    address, 
                    portNumber);    

                _logger.Error(errorMessage);

                throw new InvalidOperationException(errorMessage);
            }

            // Compares the Uid the node holds after Initialize with the Uids already registered.
            if (IsStorageNodeExists(node))
            {
                var errorMessage = string.Format("Bind of the storage node with Uid = '{0}' cannot be completed as it is already binded (Uid of every storage node is stored in MiveRel.cfg file of MiveRel Service running on that node).", node.Uid);

                _logger.Error(errorMessage);

                throw new InvalidOperationException(errorMessage);
            }

            RegisterNode(node);
            OnStorageNodeAdded(node);
            return node;
        }


        /// <summary>
        /// Applies the DTO to an already bound node found by its Uid; an unknown Uid throws
        /// VVolObjectNotFoundException.
        /// </summary>
        public StorageNode UpdateObject(DtoStorageNode objectData)
        {
            if (objectData == null)
            {
                throw new ArgumentNullException("objectData",
                    "Parameter is mandatory and cannot be null or empty");
            }

            StorageNode node = GetStorageNode(objectData.Uid);
            if (node == null)
            {
                throw new VVolObjectNotFoundException(objectData.Uid);
            }

            node.LoadState(objectData);
            return node;
        }


        public void SaveState(IPersistStorage storage)
        {
            foreach (StorageNode node in _registeredNodes)
            {
                node.SaveState(storage);
            }
        }


        /// <summary>
        /// Builds into a separate collection and swaps it in only at the end, so an exception while
        /// loading or initializing any node leaves the previous registry in place. Each node is
        /// initialized right after its state is loaded.
        /// </summary>
        public void LoadState(IPersistStorage storage)
        {
            List<DtoStorageNode> nodesData = storage.LoadObjects<DtoStorageNode>();
            StorageNodes loadedNodes = new StorageNodes();

            foreach (DtoStorageNode nodeData in nodesData)
            {
                StorageNode node = new StorageNode();
                node.LoadState(nodeData, storage);
                node.Initialize(true);
                loadedNodes.Add(node);
            }

            _registeredNodes = loadedNodes;
        }


        /// <summary>
        /// Rejects only null; any non-null node counts as valid.
        /// </summary>
        public bool CheckIsNodeValid(IStorageNode nodeToCheck)
        {
            if (nodeToCheck == null)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Matches by Uid only, so a second object for the same node counts as a duplicate.
        /// </summary>
        private bool IsStorageNodeExists(StorageNode storageNode)
        {
            return
                _registeredNodes.FirstOrDefault(node => node.Uid.Equals(storageNode.Uid)) !=
                null;
        }

        private bool IsStorageNodeUnused(StorageNode storageNode)
        {
            return true;
        }


        private void RegisterNode(StorageNode newNode)
        {
            _registeredNodes.Add(newNode);
        }


        private void OnStorageNodeAdded(StorageNode addedNode)
        {            
            addedNode.SaveState(PersistStorageManager.Instance.GetStorage());
        }


        /// <summary>
        /// Removes the stored record keyed by the node's Uid string.
        /// </summary>
        private void OnStorageNodeRemoved(StorageNode removedNode)
        {
            PersistStorageManager.Instance.GetStorage().RemoveObject(removedNode.Uid.ToString());
        }
    }
}
