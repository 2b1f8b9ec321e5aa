/*
 * Exercises the virtual volumes component directly, with no service in between: binding storage
 * nodes, building node profiles, capability profiles and datastores, and checking what each call
 * refuses. The base class constructor drops the database and reloads the component from it, so
 * each test starts with no nodes, profiles or datastores. Its helpers bind a node with fixed name,
 * port and credentials at a chosen address, give a bound node a profile with a chosen load
 * strategy, and build a datastore from profiles and capability profile uids. Some tests reset and
 * reinitialize the component partway through, so that it reloads whatever is stored at that point.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using MiveRel.ClusterService.DAL;
using MiveRel.DTO;
using MiveRel.DTO.Server;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes;
using MiveRel.VirtualVolumes.Capabilities;
using MiveRel.VirtualVolumes.Common.Exceptions;
using MiveRel.VirtualVolumes.Common.Parameters;
using MiveRel.VirtualVolumes.Security.Authentication;
using MiveRel.VirtualVolumes.Server;
using Xunit;

namespace MiveRel.ClusterService.Tests
{
    /// <summary>
    /// Starts every test from a dropped database and a virtual volumes component loaded from it, as
    /// the service's ResetClusterState does. Storage nodes are the stand-in's servers at this
    /// machine's own addresses.
    /// </summary>
    [Collection("Database")]
    public abstract class VirtualVolumesTestBase
    {
        /// <summary>
        /// Default address for BindNode. It is also the address left out when counting a node's
        /// interfaces.
        /// </summary>
        protected const string Loopback = "127.0.0.1";
        /// <summary>
        /// Port of every node bound through BindNode. The volume tests also open the server
        /// directly at this port.
        /// </summary>
        protected const int ControlPort = 3261;

        protected VirtualVolumesTestBase()
        {
            // The order matters: the database is dropped before the component is reset and
            // initialized, so Initialize loads from an empty store.
            ClusterDAL.Instance.DropDatabase();
            VirtualVolumesComponent.Reset();
            VirtualVolumesComponent.Initialize(null, ClusterDAL.Instance.PersistStorage, true);
        }

        /// <summary>
        /// An IPv4 address of this machine other than loopback.
        /// </summary>
        protected static string OwnAddress()
        {
            // Takes the first unicast address over all interfaces that is IPv4 and not loopback.
            // First throws InvalidOperationException if the machine has none, so tests needing a
            // second node address cannot run on such a machine.
            return NetworkInterface.GetAllNetworkInterfaces().SelectMany(nic => nic.GetIPProperties().UnicastAddresses)
                .Select(address => address.Address)
                .First(address => address.AddressFamily == AddressFamily.InterNetwork && !System.Net.IPAddress.IsLoopback(address)).ToString();
        }

        protected static IStorageNode BindNode(string address = Loopback)
        {
            // Only the address varies between calls. A second call at the same address is
            // therefore a duplicate bind, which the first test expects to be refused.
            return VirtualVolumesComponent.BindStorageNode("node", address, ControlPort, new AuthenticationData("login", "password"), "storage node");
        }

        protected static IStorageNodeProfile CreateNodeProfile(IStorageNode node, EStorageNodeProfileContentLoadStrategy strategy = EStorageNodeProfileContentLoadStrategy.LoadAll)
        {
            // The node is named by its uid as a string. The default LoadAll strategy fills the
            // profile with everything the node reports.
            return VirtualVolumesComponent.CreateStorageNodeProfile(node.Uid.ToString(), strategy, "profile", "node profile");
        }

        protected static IDatastore CreateDatastore(IEnumerable<IStorageNodeProfile> nodeProfiles, params string[] capabilityProfileUids)
        {
            // The size is 10240 MB. With no capability profile uids the list is empty, and the
            // datastore test expects ArgumentException in that case.
            return VirtualVolumesComponent.CreateDatastore("datastore", "datastore", 10240,
                nodeProfiles.Select(profile => profile.Uid.ToString()).ToList(), capabilityProfileUids.ToList());
        }

        protected static List<DtoParameter> Parameters(string name, string value)
        {
            // Builds a list holding one name and value pair, the shape AddCapability takes.
            return new List<DtoParameter> { new DtoParameter { Name = name, Value = value } };
        }
    }

    public class VirtualVolumesTests : VirtualVolumesTestBase
    {
        [Fact]
        public void StorageNodeThatCannotBeReachedOrIsBoundIsRefused()
        {
            // The failed bind must throw InvalidOperationException and add nothing, or the Single
            // check at the end would see two nodes.
            Assert.Throws<InvalidOperationException>(() => BindNode("198.51.100.1"));
            BindNode();
            // A second bind at loopback is refused as a duplicate.
            Assert.Throws<InvalidOperationException>(() => BindNode());
            Assert.Single(VirtualVolumesComponent.GetStorageNodes());
        }

        [Fact]
        public void StorageNodeWithAProfileCannotBeUnbound()
        {
            IStorageNode node = BindNode();
            CreateNodeProfile(node, EStorageNodeProfileContentLoadStrategy.NoLoad);

            // Even a NoLoad profile, which holds no content, still references its node and blocks
            // the unbind.
            Assert.Throws<VVolObjectIsUsedException>(() => VirtualVolumesComponent.UnbindStorageNode(node.Uid.ToString()));
        }

        [Fact]
        public void NodeUnreachableAtLoadIsRefusedUntilItsProfileIsDeleted()
        {
            IStorageNode node = BindNode();
            IStorageNodeProfile profile = CreateNodeProfile(node, EStorageNodeProfileContentLoadStrategy.NoLoad);
            // The node's address is rewritten in persistence only, behind the component's back.
            // After the reload the node comes up at an address where Refresh fails.
            DtoStorageNode stored = node.GetDtoObject();
            stored.IpAddress = "198.51.100.1";
            ClusterDAL.Instance.PersistStorage.SaveObject(stored);

            // Reset followed by Initialize makes the component reload nodes and profiles from the
            // altered database.
            VirtualVolumesComponent.Reset();
            VirtualVolumesComponent.Initialize(null, ClusterDAL.Instance.PersistStorage, true);

            // Each connect is tried anew, and the profile still names its node.
            Assert.Throws<ArgumentException>(() => VirtualVolumesComponent.GetStorageNodes().Single().Refresh());
            Assert.Throws<VVolObjectIsUsedException>(() => VirtualVolumesComponent.UnbindStorageNode(node.Uid.ToString()));
            // Once the profile that names the node is deleted, the same unbind that was just
            // refused succeeds.
            VirtualVolumesComponent.DeleteObject(profile.Uid.ToString());
            VirtualVolumesComponent.UnbindStorageNode(node.Uid.ToString());
            Assert.Empty(VirtualVolumesComponent.GetStorageNodes());
        }

        [Fact]
        public void DevicesOnATargetWithoutEui64IdAreAllSeen()
        {
            const int port = 3269;
            string folder = Path.Combine(Environment.GetEnvironmentVariable("MIVEREL_STORAGE_POOLS") ?? Path.Combine(Path.GetTempPath(), "MiveRelStoragePools"), Loopback + "_" + port);
            // The folder must exist before the devices file is written. For n = 1 the line is
            // ImageFile1, Image file, 0x0000000000000001, an empty EUI-64 column, folder/disk1,
            // the target name and LUN 1, separated by tabs.
            Directory.CreateDirectory(folder);
            // The stand-in server's devices file: name, type, id, EUI-64 id (none), file, target, LUN.
            File.WriteAllLines(Path.Combine(folder, "Devices.txt"), new[] { 1, 2 }.Select(n => string.Join("\t", "ImageFile" + n, "Image file",
                "0x" + n.ToString("X16"), "", Path.Combine(folder, "disk" + n), "iqn.2008-08.com.miverel:" + Loopback + "-" + port + "-vmware", n.ToString())));

            // This binds directly at port 3269 instead of going through BindNode, so the node's
            // devices are those listed in this folder's file.
            IStorageNode node = VirtualVolumesComponent.BindStorageNode("node", Loopback, port, new AuthenticationData("login", "password"), "storage node");

            // Both devices are counted even though neither has an EUI-64 id.
            Assert.Equal(2, node.ScsiDevices.Count);
        }

        [Fact]
        public void CapabilityThatIsUnknownOrConflictsIsRefused()
        {
            // The description is null.
            ICapabilityProfile profile = VirtualVolumesComponent.CreateCapabilityProfile("thick", null);
            profile.AddCapability("spaceEfficiency", Parameters("spaceEfficiency", "Thick"));

            // A capability name the component doesn't know throws KeyNotFoundException.
            Assert.Throws<KeyNotFoundException>(() => profile.AddCapability("compression", Parameters("compression", "yes")));
            // A second capability is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => profile.AddCapability("snapshots", Parameters("snapshotsSupported", "True")));
            // Only the first capability remains, so neither refused call left anything behind.
            Assert.Equal(1, profile.Capabilities.Count);

            // A parameter named without a value compares and converts as any other.
            var unset = new Parameter("spaceEfficiency");
            // A parameter with a name but no value is not equal to one with the same name and the
            // value Thick.
            Assert.DoesNotContain(new Parameter("spaceEfficiency", "Thick"), new List<Parameter> { unset });
            // The unset value converts to a null Value in its DTO.
            Assert.Null(unset.GetDtoObject().Value);
        }

        [Fact]
        public void StorageNodeProfileLoadsWhatItsStrategyNames()
        {
            IStorageNode node = BindNode();
            // Each call creates a new profile on the same node. Five calls below therefore leave
            // five stored profiles.
            Func<EStorageNodeProfileContentLoadStrategy, int[]> counts = strategy =>
            {
                IStorageNodeProfile profile = CreateNodeProfile(node, strategy);
                return new[] { profile.NetworkInterfaces.Count, profile.ProtocolEndpoints.Count, profile.StorageSpaces.Count };
            };
            // Loopback is excluded, so the expected count is the node's non-loopback interfaces.
            // This count is what a profile loads.
            int interfaces = node.NetworkInterfaces.Cast<MiveRel.VirtualVolumes.Server.INetworkInterface>().Count(netInterface => netInterface.IPAddress != Loopback);

            // Each strategy fills only its own part. This node reports two protocol endpoints and
            // one storage space, and LoadAll fills all three parts at once.
            Assert.Equal(new[] { 0, 0, 0 }, counts(EStorageNodeProfileContentLoadStrategy.NoLoad));
            Assert.Equal(new[] { interfaces, 0, 0 }, counts(EStorageNodeProfileContentLoadStrategy.LoadAllNetworkInterfaces));
            Assert.Equal(new[] { 0, 2, 0 }, counts(EStorageNodeProfileContentLoadStrategy.LoadAllProtocolEndpoints));
            Assert.Equal(new[] { 0, 0, 1 }, counts(EStorageNodeProfileContentLoadStrategy.LoadAllStorageSpaces));
            Assert.Equal(new[] { interfaces, 2, 1 }, counts(EStorageNodeProfileContentLoadStrategy.LoadAll));
            // All five profiles, including the empty NoLoad one, are persisted.
            Assert.Equal(5, ClusterDAL.Instance.StorageNodeProfiles.SelectAll().Count);
        }

        [Fact]
        public void ProfileRefusesEndpointsAndInterfacesNotOfItsNodeOrAlreadyThere()
        {
            IStorageNode node = BindNode();
            IStorageNodeProfile profile = CreateNodeProfile(node);
            // The profile was created with LoadAll, so it already holds this iqn. Adding it again
            // is a duplicate.
            string iqn = node.ProtocolEndpoints[0].Iqn;

            Assert.Throws<ArgumentException>(() => profile.AddProtocolEndpoint(iqn));
            // An iqn the node doesn't have is refused with the same exception as a duplicate.
            Assert.Throws<ArgumentException>(() => profile.AddProtocolEndpoint("iqn.2000-01.org.example:none"));
            // Both interface adds are refused with ArgumentException: OwnAddress on a profile
            // loaded with LoadAll, and 198.51.100.1.
            Assert.Throws<ArgumentException>(() => profile.AddNetworkInterfaceProfile(OwnAddress()));
            Assert.Throws<ArgumentException>(() => profile.AddNetworkInterfaceProfile("198.51.100.1"));
            // Removing an interface, or setting usage on one, that the profile lacks throws
            // not-found instead of ArgumentException.
            Assert.Throws<VVolObjectNotFoundException>(() => profile.RemoveNetworkInterfaceProfile("198.51.100.1"));
            Assert.Throws<VVolObjectNotFoundException>(() => profile.SetNetworkInterfaceUsage("198.51.100.1:3260", ENetworkInterfaceUsagePurpose.Control));
            // The address:port form is also accepted as input in IPv6 shape, with many colons, and
            // an unknown one is likewise not found.
            Assert.Throws<VVolObjectNotFoundException>(() => profile.SetNetworkInterfaceUsage("2001:db8::1:3260", ENetworkInterfaceUsagePurpose.Control));
        }

        [Fact]
        public void DatastoreNeedsProfilesWithTargetsAndTakesAProfileOnce()
        {
            IStorageNode node = BindNode();
            IStorageNodeProfile profile = CreateNodeProfile(node);

            // A NoLoad profile has no targets, so a datastore built on it is refused with
            // VirtualVolumeException.
            Assert.Throws<VirtualVolumeException>(() => CreateDatastore(new[] { CreateNodeProfile(node, EStorageNodeProfileContentLoadStrategy.NoLoad) }, PredefinedObjects.SingleNodeThickProvisioned.Uid));
            // A datastore with no capability profile uid is refused.
            Assert.Throws<ArgumentException>(() => CreateDatastore(new[] { profile }));
            IDatastore datastore = CreateDatastore(new[] { profile }, PredefinedObjects.SingleNodeThickProvisioned.Uid);
            // The profile already in the datastore cannot be added again.
            Assert.Throws<InvalidOperationException>(() => datastore.AddStorageNode(profile));
        }

        [Fact]
        public void DatastoreIsDegradedWithFewerNodesThanItsReplicationNeeds()
        {
            // A two-node replication profile with a single node leaves the datastore Degraded
            // instead of refusing it.
            IDatastore datastore = CreateDatastore(new[] { CreateNodeProfile(BindNode()) }, PredefinedObjects.TwoNodeSyncReplication.Uid);
            Assert.Equal(MiveRel.VirtualVolumes.Common.EvVolObjectState.Degraded, datastore.State);

            // The second node is bound at this machine's other address so it isn't a duplicate of
            // the loopback node. With two nodes the state becomes Active.
            datastore.AddStorageNode(CreateNodeProfile(BindNode(OwnAddress())));
            Assert.Equal(MiveRel.VirtualVolumes.Common.EvVolObjectState.Active, datastore.State);
        }
    }
}
