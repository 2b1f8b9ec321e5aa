/*
 * Holds one storage node's profile: a name, a description and the subsets of that node's storage
 * spaces, protocol endpoints and network interfaces chosen for use. A profile is built empty for a
 * node that StorageNodesManager accepts, copied from another profile, or restored by LoadState
 * from a DtoStorageNodeProfile by resolving the node and its items through StorageNodesManager and
 * the node. The string-based add, remove and usage methods check against the node's own
 * collections and then persist the whole profile through OnProfileChanged. FillDataFromStorageNode
 * and the object-based add overloads change the collections without saving. SaveState and
 * GetDtoObject run TestIsObjectActive first, and Delete moves the profile to Detached and empties
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Common;
using MiveRel.VirtualVolumes.Common.Exceptions;
using MiveRel.VirtualVolumes.Common.PersistStorage;
using MiveRel.VirtualVolumes.Common.Uid;
using MiveRel.VirtualVolumes.Server;
using MiveRel.ClusterService.Common.PersistStorage;
using MiveRel.DTO;
using MiveRel.Utils.Log;
using MiveRel.VirtualVolumes.Utils;

namespace MiveRel.VirtualVolumes
{
    internal sealed class StorageNodeProfile : VVolStateObject, IStorageNodeProfile
    {
        private VVolObjectUid _uid;
        /// <summary>
        /// Set to null by Delete.
        /// </summary>
        private IStorageNode _storageNode;
        private string _name;
        private string _description;
        /// <summary>
        /// Null after the parameterless constructor until LoadState fills it, and still null if
        /// LoadState meets an inactive node.
        /// </summary>
        private StorageSpaces _storageSpaces = null;
        private ProtocolEndpoints _protocolEndpoints = null;
        private NetworkInterfaceProfiles _networkInterfaceProfiles = null;

        /// <summary>
        /// Read from the component on every use instead of being kept in a field.
        /// </summary>
        private ILogger _logger {
            get { return VirtualVolumesComponent.Logger; }
        }

        /// <summary>
        /// Leaves the uid, node and collections null; LoadState fills them.
        /// </summary>
        public StorageNodeProfile()
            : base()
        {
        }

        /// <summary>
        /// A fresh uid and three empty collections, then Active at once; nothing is saved here.
        /// </summary>
        public StorageNodeProfile(IStorageNode storageNode)
            : this()
        {
            if (storageNode == null)
            {
                throw new ArgumentNullException("storageNode");
            }

            if (!StorageNodesManager.Instance.CheckIsNodeValid(storageNode))
            {
                throw new ArgumentException("Storage node is not compatible.", "storageNode");
            }

            _uid = VVolObjectUid.NewUid();
            _networkInterfaceProfiles = new NetworkInterfaceProfiles();
            _protocolEndpoints = new ProtocolEndpoints();
            _storageSpaces = new StorageSpaces();
            _storageNode = storageNode;

            SetState(EvVolObjectState.Active);
        }

        /// <summary>
        /// Gets a new uid and the same node, with new collection objects built from the source's
        /// collections; name and description are not carried over. A null source returns early,
        /// with every field null and SetState never called.
        /// </summary>
        public StorageNodeProfile(StorageNodeProfile copyStorageNodeProfile)
        {
            if (copyStorageNodeProfile == null)
            {
                return;
            }

            _uid = VVolObjectUid.NewUid();
            _storageNode = copyStorageNodeProfile.StorageNode;
            _storageSpaces = new StorageSpaces(copyStorageNodeProfile._storageSpaces);
            _protocolEndpoints = new ProtocolEndpoints(copyStorageNodeProfile._protocolEndpoints);
            _networkInterfaceProfiles = new NetworkInterfaceProfiles(copyStorageNodeProfile._networkInterfaceProfiles);

            SetState(EvVolObjectState.Active);
        }

        public ObjectUid Uid { get { return _uid; } }

        public void SaveState(IPersistStorage storage)
        {
            // GetDtoObject runs the same check again.
            TestIsObjectActive();
            storage.SaveObject(GetDtoObject());
        }

        /// <summary>
        /// Any DTO that is not a DtoStorageNodeProfile throws; the storage argument is not read.
        /// </summary>
        public void LoadState(DtoBase objectState, IPersistStorage storage = null)
        {
            DtoStorageNodeProfile dto = objectState as DtoStorageNodeProfile;
            if (dto == null)
            {
                throw new VVolIncompatibleDtoTypeException();
            }

            _uid = new VVolObjectUid(dto.Uid);
            _name = dto.Name;
            _description = dto.Description;

            // If the node uid is unknown this throws after uid, name and description have already
            // been overwritten.
            StorageNode node = StorageNodesManager.Instance.GetStorageNode(dto.NodeUid);
            if (node == null)
            {
                throw new ArgumentException("Dto object is invalid. Unknown the storage node UID");
            }

            // An inactive node leaves the profile Inactive with its node but no collections, and
            // the method returns without throwing.
            _storageNode = node;
            if (!node.IsActive())
            {
                _logger.Error("Failed to initialize {0} object. Storage Node with UID = '{1}' is not in Active state.",
                    typeof(StorageNodeProfile).Name, node.Uid);
                SetState(EvVolObjectState.Inactive);
                return;
            }
            
            // Spaces and endpoints are the node's own objects, chosen by the references saved in
            // the DTO.
            _storageSpaces = node.GetSpaces(dto.StorageSpaces);
            _protocolEndpoints = node.GetProtocolEndpoints(dto.ProtocolEndpoints);

            // Capacity is preset to the saved count. Interfaces the node no longer has are skipped
            // without error: with 3 saved and 1 gone, the profile holds 2, and the next save
            // writes only those 2.
            _networkInterfaceProfiles = new NetworkInterfaceProfiles(dto.InterfaceProfiles.Count);
            foreach (var dtoInterface in dto.InterfaceProfiles)
            {
                // The lookup key is built from the saved address and port.
                INetworkInterface interfaceObj = node.GetNetworkInterface(new NetworkInterfaceUid(dtoInterface.NetAddress, dtoInterface.PortNumber));

                if (interfaceObj != null)
                {
                    AddNetworkInterface(interfaceObj, dtoInterface.InterfaceUsagePurpose);
                }
            }

            SetState(EvVolObjectState.Active);
        }

        /// <summary>
        /// Wraps the IQN in a TargetUid and then checks, in order, that the uid is valid, that the
        /// profile lacks it and that the node has it, throwing ArgumentException at the first
        /// failure. The node's own endpoint object is added and the profile is saved.
        /// </summary>
        public void AddProtocolEndpoint(string targetIqn)
        {
            ObjectUid protocolEndpointUid = new TargetUid(targetIqn);
            
            if (protocolEndpointUid == null)
            {
                throw new ArgumentNullException("protocolEndpointUid");
            }

            if (!protocolEndpointUid.IsValid())
            {
                throw new ArgumentException(
                    string.Format("Invalid protocol endpoint uid({0}) passed", protocolEndpointUid),
                    "protocolEndpointUid");
            }

            if (_protocolEndpoints.GetProtocolEndpoint(protocolEndpointUid) != null)
            {
                throw new ArgumentException(string.Format("Protocol endpoint with uid({0}) is already exists.",
                                                            protocolEndpointUid));
            }

            IProtocolEndpoint nodeProtocolEndpoint = _storageNode.ProtocolEndpoints.GetProtocolEndpoint(protocolEndpointUid);
            if (nodeProtocolEndpoint == null)
            {
                throw new ArgumentException(
                    string.Format("Protocol endpoint with uid({0}) does not referred to the storage node with uid({1}).",
                                        protocolEndpointUid, _storageNode.Uid));
            }

            _protocolEndpoints.Add(nodeProtocolEndpoint);

            OnProfileChanged();
        }

        /// <summary>
        /// Only the profile's list changes; the node keeps its endpoint. An IQN not in the profile
        /// throws VVolObjectNotFoundException.
        /// </summary>
        public void RemoveProtocolEndpoint(string targetIqn)
        {
            ObjectUid protocolEndpointUid = new TargetUid(targetIqn);

            IProtocolEndpoint protocolEndpoint = _protocolEndpoints.GetProtocolEndpoint(protocolEndpointUid);
            if (protocolEndpoint == null)
            {
                throw new VVolObjectNotFoundException(protocolEndpointUid);
            }

            _protocolEndpoints.Remove(protocolEndpoint);

            OnProfileChanged();
        }

        /// <summary>
        /// These return the profile's own collection objects, so changes made through them are not
        /// saved until the next OnProfileChanged or SaveState.
        /// </summary>
        public IStorageSpaces StorageSpaces { get { return _storageSpaces; } }

        public IProtocolEndpoints ProtocolEndpoints { get { return _protocolEndpoints; } }

        public INetworkInterfaceProfiles NetworkInterfaces { get { return _networkInterfaceProfiles; } }

        /// <summary>
        /// The node's interface with this address joins the profile with the default usage.
        /// </summary>
        public void AddNetworkInterfaceProfile(string IpAddress)
        {
            // The address format is checked first, then duplicates in the profile, then presence
            // on the node.
            if (!NetUtils.IsIpAddressValid(IpAddress))
            {
                throw new ArgumentException(string.Format("Invalid IP address({0}) passed", IpAddress), "IpAddress");
            }

            // Only one profile per address: adding an address already present throws, whatever its
            // usage.
            if (_networkInterfaceProfiles.Any(profile => profile.Interface.IPAddress == IpAddress))
            {
                throw new ArgumentException(string.Format("Network interface with address({0}) is already exists.", IpAddress));
            }

            // If the node has several interfaces with this address string, the first one is used.
            INetworkInterface nodeInterface = _storageNode.NetworkInterfaces.Cast<INetworkInterface>()
                .FirstOrDefault(netInterface => netInterface.IPAddress == IpAddress);
            if (nodeInterface == null)
            {
                throw new ArgumentException(
                    string.Format("Network interface with address({0}) does not referred to the storage node with uid({1}).",
                                        IpAddress, _storageNode.Uid));
            }

            AddNetworkInterface(nodeInterface, ENetworkInterfaceUsagePurpose.Default);

            OnProfileChanged();
        }

        public void RemoveNetworkInterfaceProfile(string IpAddress)
        {
            // Removes every profile with this address, for example both entries if it appears
            // twice; zero matches throws and nothing is saved.
            if (_networkInterfaceProfiles.RemoveAll(profile => profile.Interface.IPAddress == IpAddress) == 0)
            {
                throw new VVolObjectNotFoundException(string.Format("Network interface with address({0}) not found", IpAddress));
            }

            OnProfileChanged();
        }

        /// <summary>
        /// Changes the usage on the existing profile object in place and saves; a null or empty uid
        /// throws ArgumentNullException and an unknown uid throws VVolObjectNotFoundException.
        /// </summary>
        public void SetNetworkInterfaceUsage(string interfaceUid, ENetworkInterfaceUsagePurpose usagePurpose)
        {
            if (string.IsNullOrEmpty(interfaceUid))
            {
                throw new ArgumentNullException("interfaceUid");
            }

            NetworkInterfaceProfile existingProfile = _networkInterfaceProfiles.GetProfileByUid(interfaceUid);
            if (existingProfile == null)
            {
                throw new VVolObjectNotFoundException(new NetworkInterfaceUid(interfaceUid));
            }

            existingProfile.SetNetworkInterfaceUsage(usagePurpose);

            OnProfileChanged();
        }

        public void SetNetworkInterfaceUsage(ObjectUid interfaceUid, ENetworkInterfaceUsagePurpose usagePurpose)
        {
            if (interfaceUid == null)
            {
                throw new ArgumentNullException("interfaceUid");
            }

            // Forwards the uid's string form to the string overload.
            SetNetworkInterfaceUsage(interfaceUid.ToString(), usagePurpose);
        }

        public void UpdateNetworkInterface(DtoNetworkInterfaceProfile dtoInterface)
        {
        }

        public IStorageNode StorageNode { get { return _storageNode; } }

        /// <summary>
        /// Refreshes the node, then for each flag set in loadStrategy appends all of the node's
        /// items of that kind to whatever the profile already holds. Nothing is saved here.
        /// </summary>
        internal void FillDataFromStorageNode(EStorageNodeProfileContentLoadStrategy loadStrategy)
        {
            _storageNode.Refresh();

            if (loadStrategy.HasFlag(EStorageNodeProfileContentLoadStrategy.LoadAllNetworkInterfaces))
            {
                // Capacity grows by the node's interface count before the loop, so the adds do not
                // each reallocate the list.
                _networkInterfaceProfiles.Capacity += _storageNode.NetworkInterfaces.Count;
                foreach (INetworkInterface nodeNetInterface in _storageNode.NetworkInterfaces)
                {
                    // Interfaces that IsLocalIp rejects are left out; all others are added as
                    // SecondaryInterface.
                    if (!IsLocalIp(nodeNetInterface.IPAddress))
                    {
                        _networkInterfaceProfiles.Add(new NetworkInterfaceProfile(nodeNetInterface, ENetworkInterfaceUsagePurpose.SecondaryInterface));
                    }
                }
            }

            if (loadStrategy.HasFlag(EStorageNodeProfileContentLoadStrategy.LoadAllProtocolEndpoints))
            {
                // The casts need the node's collections to be these concrete classes; any other
                // class throws InvalidCastException.
                _protocolEndpoints.AddRange((ProtocolEndpoints)_storageNode.ProtocolEndpoints);
                // Counted after appending, so a profile that already held 1 endpoint passes even
                // when the node adds 0.
                if (_protocolEndpoints.Count == 0)
                {
                    throw new ArgumentException(string.Format("Storage node ({0}) has no protocol endpoints.", _storageNode.Uid));
                }
            }

            if (loadStrategy.HasFlag(EStorageNodeProfileContentLoadStrategy.LoadAllStorageSpaces))
            {
                _storageSpaces.AddRange((StorageSpaces)_storageNode.StorageSpaces);
            }
        }

        /// <summary>
        /// No check against the node, no duplicate check, and no save.
        /// </summary>
        public void AddProtocolEndpoint(IProtocolEndpoint protocolEndpoint)
        {
            if (protocolEndpoint == null)
            {
                throw new ArgumentNullException("protocolEndpoint");
            }

            _protocolEndpoints.Add(protocolEndpoint);
        }

        /// <summary>
        /// Null throws; otherwise the space is appended without saving.
        /// </summary>
        public void AddStorageSpace(IStorageSpace storageSpace)
        {
            if (storageSpace == null)
            {
                throw new ArgumentNullException("storageSpace");
            }
            
            _storageSpaces.Add(storageSpace as StorageSpace);
        }

        /// <summary>
        /// Wraps the interface in a new NetworkInterfaceProfile with the given usage, appends it
        /// and returns it, without a duplicate check or a save. LoadState and
        /// AddNetworkInterfaceProfile both add through here.
        /// </summary>
        public INetworkInterfaceProfile AddNetworkInterface(INetworkInterface netInterface, ENetworkInterfaceUsagePurpose interfaceUsagePurpose)
        {
            if (netInterface == null)
            {
                throw new ArgumentNullException("netInterface");
            }

            NetworkInterfaceProfile newProfile = new NetworkInterfaceProfile(netInterface, interfaceUsagePurpose);

            _networkInterfaceProfiles.Add(newProfile);

            return newProfile;
        }

        /// <summary>
        /// Not persisted until the next save.
        /// </summary>
        public void SetName(string name)
        {
            _name = name;
        }

        public void SetDescription(string description)
        {
            _description = description;
        }

        /// <summary>
        /// The state is set to Detached before the node reference and collections are cleared. No
        /// record is removed from persist storage here.
        /// </summary>
        public void Delete()
        {
            TestIsObjectNotDetached();

            SetState(EvVolObjectState.Detached);

            // A profile loaded while its node was inactive has no collections to clear.
            _storageNode = null;
            _storageSpaces?.Clear();
            _protocolEndpoints?.Clear();
            _networkInterfaceProfiles?.Clear();
        }

        /// <summary>
        /// Interface profiles are exported as full DTOs, while endpoints and spaces are exported
        /// only as references. Because the Active check comes first, a profile left Inactive by
        /// LoadState cannot be exported or saved.
        /// </summary>
        public DtoStorageNodeProfile GetDtoObject()
        {
            TestIsObjectActive();

            DtoStorageNodeProfile instance = new DtoStorageNodeProfile();
            instance.Uid = _uid.ToString();
            instance.NodeUid = _storageNode.Uid.ToString();
            instance.Name = _name;
            instance.Description = _description;
            instance.InterfaceProfiles = _networkInterfaceProfiles.GetDtoObjects();
            instance.ProtocolEndpoints = _protocolEndpoints.GetDtoRefObjects();
            instance.StorageSpaces = _storageSpaces.GetDtoRefObjects();

            return instance;
        }

        public INetworkInterfaceProfile GetNetworkInterfaceProfile(string interfaceUid)
        {
            return _networkInterfaceProfiles.GetProfileByUid(interfaceUid);
        }

        /// <summary>
        /// A profile's reference form is just its uid string.
        /// </summary>
        public string GetDtoRefObject()
        {
            return Uid.ToString();
        }

        public bool IsActive()
        {
            return GetState() == EvVolObjectState.Active;
        }

        private bool IsLocalIp(string ipAddress)
        {
            if (string.IsNullOrEmpty(ipAddress))
            {
                return true;
            }

            if (ipAddress == "127.0.0.1")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Every string-based change ends here, after the collection has already changed. If
        /// SaveState throws because the profile is not Active, the change stays in memory but is
        /// not saved.
        /// </summary>
        private void OnProfileChanged()
        {
            SaveState(PersistStorageManager.Instance.GetStorage());
        }
    }
}
