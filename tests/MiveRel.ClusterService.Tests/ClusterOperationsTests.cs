/*
 * Drives the cluster service end to end through a SOAP channel to the service running in this
 * process. Each test calls operations on the client, then checks the result through the client's
 * own reads or directly in the ClusterDAL singleton, which uses the same database as the service.
 * The constructor resets cluster state before every test, so each test begins with no cluster.
 * Tests build what they need through Node, which creates the cluster on first use, and Datastore,
 * which creates one LoadAll storage node profile per node. Operations the service refuses reach
 * the client as FaultException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using MiveRel.ClusterService.Common;
using MiveRel.ClusterService.DAL;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes;
using Xunit;

namespace MiveRel.ClusterService.Tests
{
    /// <summary>
    /// The cluster operations as a SOAP client calls them: a WCF client of the running service's web
    /// service on port 8811. Storage nodes are the stand-in's servers on this machine.
    /// </summary>
    [Collection("Database")]
    public class ClusterOperationsTests
    {
        /// <summary>
        /// Each test instance gets its own channel on a plain BasicHttpBinding. The address must
        /// match the path the service host listens on, or every call below fails.
        /// </summary>
        private readonly ISwClusterService client = new ChannelFactory<ISwClusterService>(new BasicHttpBinding(),
            "http://127.0.0.1:8811/miverel/services/clusterService").CreateChannel();

        /// <summary>
        /// xUnit injects the collection's shared fixture. Resetting through fixture.Service, rather
        /// than through the client, clears whatever earlier tests left before this test's own calls
        /// begin.
        /// </summary>
        public ClusterOperationsTests(ClusterServiceFixture fixture)
        {
            fixture.Service.ResetClusterState();
        }

        /// <summary>
        /// Binding a node without a cluster is refused (see RefusedOperationsComeBackAsFaults), so
        /// the cluster is created first when the DAL has none. A second call in the same test finds
        /// it and reuses it, as with ports 3261 and 3262 in
        /// VolumeIsCreatedBoundUnboundMeasuredAndDeleted.
        /// </summary>
        private DtoStorageNode Node(int port = 3261)
        {
            if (ClusterDAL.Instance.Clusters.GetData() == null)
                client.CreateCluster("cluster", "admin", "secret");
            return client.BindStorageNode("node", "127.0.0.1", port, "login", "password", "storage node");
        }

        /// <summary>
        /// Profiles are created in node order, one per node, and the datastore gets exactly one
        /// capability profile. With no nodes the profile list is empty.
        /// </summary>
        private DtoDatastore Datastore(string capabilityProfileUid, params DtoStorageNode[] nodes)
        {
            return client.CreateDatastore("datastore", 10240,
                nodes.Select(node => client.CreateStorageNodeProfile(node.Uid, "LoadAll", "profile", "").Uid).ToList(),
                new List<string> { capabilityProfileUid }, "datastore");
        }

        /// <summary>
        /// The single name/value list that the capability and metadata calls take.
        /// </summary>
        private static List<DtoParameter> Parameters(string name, string value)
        {
            return new List<DtoParameter> { new DtoParameter { Name = name, Value = value } };
        }

        [Fact]
        public void ClusterIsCreatedCheckedAndDeleted()
        {
            SwClusterData cluster = client.CreateCluster("cluster", "admin", "secret");

            Assert.True(client.ValidateCredentials(new SwAuthData("admin", "secret")));
            Assert.False(client.ValidateCredentials(new SwAuthData("admin", "wrong")));
            // The stored password must not contain the plain text, yet ValidateCredentials above
            // accepts the plain one.
            Assert.DoesNotContain("secret", ClusterDAL.Instance.Clusters.GetData().Password);

            client.DeleteCluster(cluster.Uid);
            // The same credentials that passed before the delete are refused once the cluster is
            // gone.
            Assert.False(client.ValidateCredentials(new SwAuthData("admin", "secret")));
        }

        [Fact]
        public void StorageNodeIsBoundAndUnbound()
        {
            DtoStorageNode node = Node();
            // Comparing two object arrays checks address, port and login in one assertion, and a
            // failure shows which one differs.
            Assert.Equal(new object[] { "127.0.0.1", 3261, "login" }, new object[] { node.IpAddress, node.PortNumber, node.AuthData.Login });

            client.UnbindStorageNode(node.Uid);
            Assert.Null(ClusterDAL.Instance.StorageNodes.SelectByUid(node.Uid));
            // Unbinding must remove the node both from the DAL and from the virtual volumes
            // component's list.
            Assert.Empty(VirtualVolumesComponent.GetStorageNodes());
        }

        [Fact]
        public void CapabilityIsAddedToAndRemovedFromAProfile()
        {
            DtoCapabilityProfile profile = client.CreateCapabilityProfile("thin", "thin provisioned");

            // The capability uid and the parameter name are both spaceEfficiency. The test expects
            // the value to be stored in the first property of the first constraint.
            client.AddCapabilityToCapabilityProfile(profile.Uid, "spaceEfficiency", Parameters("spaceEfficiency", "ThinProvisioned"));
            DtoCapability capability = ClusterDAL.Instance.CapabilityProfiles.SelectByUid(profile.Uid).Capabilities.Single();
            Assert.Equal(ECapabilityType.SpaceEfficiency, capability.CapabilityType);
            Assert.Equal("ThinProvisioned", capability.CapabilityConstraints[0].CapabilityProperties[0].Value);

            client.RemoveCapabilityFromCapabilityProfile(profile.Uid, "spaceEfficiency");
            Assert.Empty(ClusterDAL.Instance.CapabilityProfiles.SelectByUid(profile.Uid).Capabilities);
            // Removing the capability from a profile must leave its descriptor among the supported
            // ones.
            Assert.Contains(client.GetSupportedCapabilityDescriptors(), descriptor => descriptor.Uid == "spaceEfficiency");
        }

        [Fact]
        public void StorageNodeProfileIsFilledAndChanged()
        {
            DtoStorageNode node = Node();
            DtoStorageNodeProfile full = client.CreateStorageNodeProfile(node.Uid, "LoadAll", "full", "");
            DtoStorageNodeProfile profile = client.CreateStorageNodeProfile(node.Uid, "NoLoad", "empty", "");
            // LoadAll fills the profile from the node: 2 protocol endpoints and 1 storage space
            // here. NoLoad starts empty, so what is added below is all that the second profile
            // holds.
            Assert.Equal(new[] { 2, 1 }, new[] { full.ProtocolEndpoints.Count, full.StorageSpaces.Count });

            client.AddProtocolEndpointToStorageNodeProfile(profile.Uid, full.ProtocolEndpoints[0]);
            client.AddNetworkInterfaceToStorageNodeProfile(profile.Uid, "127.0.0.1");
            // The interface is added by address alone but addressed here by address plus 3260,
            // which the test expects to be its uid.
            client.SetStorageNodeProfileNetworkInterfaceUsage(profile.Uid, "127.0.0.1:3260", "Control");
            Assert.Equal(ENetworkInterfaceUsagePurpose.Control, client.GetStorageNodeProfileNetworkInterfaces(profile.Uid).Single().InterfaceUsagePurpose);
            DtoStorageNodeProfile stored = ClusterDAL.Instance.StorageNodeProfiles.SelectByUid(profile.Uid);
            Assert.Equal(new[] { full.ProtocolEndpoints[0] }, stored.ProtocolEndpoints);
            Assert.Equal(ENetworkInterfaceUsagePurpose.Control, stored.InterfaceProfiles.Single().InterfaceUsagePurpose);

            client.RemoveProtocolEndpointFromStorageNodeProfile(profile.Uid, full.ProtocolEndpoints[0]);
            client.RemoveNetworkInterfaceFromStorageNodeProfile(profile.Uid, "127.0.0.1");
            stored = ClusterDAL.Instance.StorageNodeProfiles.SelectByUid(profile.Uid);
            // Concatenating the endpoints with the interface uids checks that both lists are empty
            // in one assertion.
            Assert.Empty(stored.ProtocolEndpoints.Concat(stored.InterfaceProfiles.Select(netInterface => netInterface.Uid)));
        }

        [Fact]
        public void DatastoreIsCreatedGetsAProfileAndReportsItsSpace()
        {
            DtoStorageNode node = Node();
            DtoDatastore datastore = Datastore(PredefinedObjects.SingleNodeThickProvisioned.Uid, node);

            client.AddStorageNodeProfileToDatastore(datastore.Uid, client.CreateStorageNodeProfile(node.Uid, "LoadAll", "second", "").Uid);
            // The count is 2: the profile made by Datastore plus the one added here.
            Assert.Equal(2, ClusterDAL.Instance.Datastore.SelectByUid(datastore.Uid).StorageNodeProfiles.Count);

            DtoResourceSpaceStats stats = client.GetSpaceStatsForStorageResource(datastore.Uid, null).Single();
            Assert.Equal(datastore.Uid, stats.ObjectId);
            // Availability between 1 and SizeMb means some space is free and none beyond the size
            // is reported.
            Assert.InRange(stats.AvailSpaceMb, 1, stats.SizeMb);
        }

        [Fact]
        public void VolumeIsCreatedBoundUnboundMeasuredAndDeleted()
        {
            // Two nodes, on ports 3261 and 3262, for the two-node replication profile.
            DtoStorageNode[] nodes = { Node(), Node(3262) };
            DtoDatastore datastore = Datastore(PredefinedObjects.TwoNodeSyncReplication.Uid, nodes);

            DtoVirtualVolume volume = client.CreateVirtualVolume("volume", 16, "Data", datastore.Uid, PredefinedObjects.TwoNodeSyncReplication.Uid);
            // Each device string begins with a storage node uid before the first colon. The
            // devices must follow the order of the nodes.
            Assert.Equal(nodes.Select(node => node.Uid), client.GetVirtualVolume(volume.Uid).Devices.Select(device => device.Split(':')[0]));

            List<DtoVirtualVolumeHandle> handles = client.BindVirtualVolume(volume.Uid);
            Assert.Equal(nodes.Select(node => node.Uid), handles.Select(handle => handle.ProtocolEndpoint.StorageNodeUid));
            // Every handle's endpoint identifier is 16 characters long.
            Assert.All(handles, handle => Assert.Equal(16, handle.ProtocolEndpoint.Eui64Id.Length));
            // The 16 given at creation is reported unchanged as SizeMb.
            Assert.Equal(16, client.GetSpaceStatsForVirtualVolume(new[] { volume.Uid }).Single().SizeMb);

            client.UnbindVirtualVolume(volume.Uid);
            client.DeleteObject(volume.Uid);
            // A deleted volume reads back as null, whereas a uid of another type faults (see
            // RefusedOperationsComeBackAsFaults).
            Assert.Null(client.GetVirtualVolume(volume.Uid));
        }

        [Fact]
        public void MetadataAndObjectInfoDescribeAVolume()
        {
            DtoDatastore datastore = Datastore(PredefinedObjects.SingleNodeThickProvisioned.Uid, Node());
            // No capability profile is given for this volume.
            DtoVirtualVolume volume = client.CreateVirtualVolume("volume", 16, "Data", datastore.Uid, null);

            client.UpdateMetadata(volume.Uid, Parameters("owner", "vm1"));
            Assert.Equal("vm1", client.GetMetadata(volume.Uid).Single().Value);
            Assert.Equal(new[] { volume.Uid }, client.GetVirtualVolumeUidsByMetadataConstraints(Parameters("owner", "vm1")));

            // Object info values come in the order type name, name, uid.
            Assert.Equal(new[] { "DtoVirtualVolume", "volume", volume.Uid }, client.GetObjectInfo(volume.Uid).Select(parameter => parameter.Value));
            // Metadata entries are cluster objects too. The only one is the entry made by
            // UpdateMetadata above.
            DtoMetadata metadata = client.GetClusterObjects().OfType<DtoMetadata>().Single();
            Assert.Equal(new[] { "DtoMetadata", "owner", "vm1" }, client.GetObjectInfo(metadata.Uid).Select(parameter => parameter.Value));
            Assert.Contains(client.GetClusterObjects(), clusterObject => clusterObject.Uid == volume.Uid);
        }

        [Fact]
        public void ClusterStateIsSavedResetAndLoaded()
        {
            // GetTempFileName creates an empty file, which SaveClusterState overwrites.
            string file = Path.GetTempFileName();
            SwClusterData cluster = client.CreateCluster("cluster", "admin", "secret");

            client.SaveClusterState(file);
            client.ResetClusterState();
            // Reset must drop the cluster from the objects the service reports.
            Assert.DoesNotContain(client.GetClusterObjects(), clusterObject => clusterObject.Uid == cluster.Uid);

            client.LoadClusterState(file);
            Assert.Contains(client.GetClusterObjects(), clusterObject => clusterObject.Uid == cluster.Uid);
            Assert.True(client.ValidateCredentials(new SwAuthData("admin", "secret")));

            // A state saved with the password in plain text still lets the cluster's login in.
            File.WriteAllText(file, File.ReadAllText(file).Replace(ClusterDAL.Instance.Clusters.GetData().Password, "secret"));
            client.LoadClusterState(file);
            Assert.True(client.ValidateCredentials(new SwAuthData("admin", "secret")));
            File.Delete(file);
        }

        [Fact]
        public void WorkerTaskSignalsTheCallersEventAndKeepsItsStatus()
        {
            // The caller's event starts unsignaled, so only the task can set it.
            AutoResetEvent done = new AutoResetEvent(false);
            using (ClusterTask task = new ClusterTask(() => new DtoStatus(DtoStatus.EStatus.Success), done))
            {
                task.Execute();
                // Reading the status twice checks that the first read does not consume it.
                Assert.True(task.GetStatus(0).Success());
                Assert.True(task.GetStatus(0).Success());
                // WaitOne(0) does not block. It passes only if the task had already signaled the
                // event by the time its status was read.
                Assert.True(done.WaitOne(0));
            }
        }

        [Fact]
        public void DatabaseSwitchThatCannotBeMadeIsReported()
        {
            // The configured connection string is the provider's own, not an Entity Framework one.
            using (DALContext context = new DALContext())
            {
                // Switching databases is refused with ArgumentException rather than attempted.
                Assert.Throws<ArgumentException>(() => context.ChangeDatabase("other"));
            }
        }

        [Fact]
        public void ProtocolEndpointsOfTheNodesAreListed()
        {
            DtoStorageNode node = Node();

            // Each bound node gets two endpoints in this order, named from its address and port.
            // This matches the 2 endpoints that LoadAll copies in
            // StorageNodeProfileIsFilledAndChanged.
            Assert.Equal(new[] { "iqn.2008-08.com.miverel:127.0.0.1-3261-vvols", "iqn.2008-08.com.miverel:127.0.0.1-3261-vmware" },
                client.GetProtocolEndpoints().Where(endpoint => endpoint.StorageNodeUid == node.Uid).Select(endpoint => endpoint.Iqn));
        }

        [Fact]
        public void RefusedOperationsComeBackAsFaults()
        {
            // Right after the reset there is no cluster, so binding a node is refused.
            Assert.Throws<FaultException>(() => client.BindStorageNode("node", "127.0.0.1", 3261, "login", "password", ""));
            SwClusterData cluster = client.CreateCluster("cluster", "admin", "secret");
            DtoDatastore datastore = Datastore(PredefinedObjects.SingleNodeThickProvisioned.Uid, Node());

            // A second cluster is refused while one exists.
            Assert.Throws<FaultException>(() => client.CreateCluster("second", "admin", "secret"));
            Assert.Throws<FaultException>(() => client.DeleteCluster(Guid.NewGuid().ToString()));
            // A datastore uid passed as a volume uid is refused, not read as a missing volume.
            Assert.Throws<FaultException>(() => client.GetVirtualVolume(datastore.Uid));
            Assert.Throws<FaultException>(() => client.SaveClusterState(""));
            // The refused calls leave the existing cluster in place.
            Assert.NotNull(ClusterDAL.Instance.Clusters.GetData());
        }
    }
}
