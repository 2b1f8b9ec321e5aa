/*
 * Drives the cluster operations the way a WMI client does. Each task of MIVEREL_ClusterService is
 * invoked by name, with in-parameters built from an anonymous object, and the results are read
 * from the returned dictionary of out parameters. The constructor takes the shared fixture's
 * service and resets cluster state, so each test starts empty. Success requires the ReturnValue
 * Success. Invoke leaves the outcome to the caller: a refusal comes back either as a message in
 * ReturnValue or as a thrown exception. Node, NodeProfile and Datastore chain on each other, so
 * each Datastore call also creates a new node profile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management.Instrumentation;
using MiveRel.ClusterService.Common;
using MiveRel.ClusterService.DAL;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using Xunit;

namespace MiveRel.ClusterService.Tests
{
    /// <summary>
    /// The cluster operations as a WMI client calls them: the tasks of MIVEREL_ClusterService invoked
    /// through the WMI stand-in, in the running service's process.
    /// </summary>
    [Collection("Database")]
    public class WmiTasksTests
    {
        /// <summary>
        /// The service comes from the shared fixture. It runs the tasks invoked here and is also
        /// called directly for checks.
        /// </summary>
        private readonly ISwClusterService service;

        public WmiTasksTests(ClusterServiceFixture fixture)
        {
            service = fixture.Service;
            // xUnit makes a new instance per test, so this reset runs before every test.
            service.ResetClusterState();
        }

        /// <summary>
        /// Invokes a task with the in parameters named as the properties of an anonymous object.
        /// </summary>
        private static Dictionary<string, object> Invoke(string task, object inParameters = null)
        {
            // Property names become parameter names, for example new { volumeUid } becomes one
            // entry keyed volumeUid. A null argument passes a null dictionary because of the ?.
            // operator.
            return InstrumentationManager.InvokeMethod("MIVEREL_ClusterService", task, inParameters?.GetType().GetProperties()
                .ToDictionary(property => property.Name, property => property.GetValue(inParameters)));
        }

        private static Dictionary<string, object> Success(string task, object inParameters = null)
        {
            Dictionary<string, object> result = Invoke(task, inParameters);
            // The ReturnValue must be exactly the string Success. Any other message fails the
            // assertion.
            Assert.Equal("Success", result["ReturnValue"]);
            return result;
        }

        private static string Node()
        {
            // The cluster is created only when none is stored, since a second CreateCluster is
            // refused with Cluster already exists!.
            if (ClusterDAL.Instance.Clusters.GetData() == null)
                Success("CreateCluster", new { name = "cluster", login = "admin", password = "secret" });
            return (string)Success("BindStorageNode", new { name = "node", ipAddress = "127.0.0.1", port = 3261, login = "login", password = "password", description = "" })["storageNodeUid"];
        }

        private static string NodeProfile(string nodeUid, string creationStrategy = "LoadAll")
        {
            // creationStrategy is passed under its own name. The default LoadAll fills the
            // profile.
            return (string)Success("CreateStorageNodeProfile", new { storageNodeUid = nodeUid, creationStrategy, name = "profile" })["storageNodeProfileUid"];
        }

        private static string Datastore(string capabilityProfileUid, string nodeUid)
        {
            // Every call makes a new LoadAll profile on the node. sizeInMb is a long literal.
            return (string)Success("CreateDatastore", new { name = "datastore", sizeInMb = 10240L, storageNodeProfileUid = NodeProfile(nodeUid), capabilityProfileUid })["datastoreUid"];
        }

        [Fact]
        public void ClusterIsCreatedAndDeleted()
        {
            string clusterUid = (string)Success("CreateCluster", new { name = "cluster", login = "admin", password = "secret" })["clusterUid"];
            // The login and password given to CreateCluster become valid credentials.
            Assert.True(service.ValidateCredentials(new SwAuthData("admin", "secret")));

            Success("DeleteCluster", new { clusterId = clusterUid });
            Assert.Null(ClusterDAL.Instance.Clusters.GetData());
        }

        [Fact]
        public void StorageNodeIsBoundAndUnbound()
        {
            string nodeUid = Node();
            Assert.Equal("127.0.0.1", ClusterDAL.Instance.StorageNodes.SelectByUid(nodeUid).IpAddress);

            Success("UnbindStorageNode", new { storageNodeUid = nodeUid });
            Assert.Null(ClusterDAL.Instance.StorageNodes.SelectByUid(nodeUid));
        }

        [Fact]
        public void CapabilityIsAddedToAndRemovedFromAProfile()
        {
            string profileUid = (string)Success("CreateCapabilityProfile", new { name = "thin", description = "" })["capabilityProfileUid"];

            // Constraints are name=value strings. The stored value is read back from the first
            // property of the first constraint.
            Success("AddCapabilityToCapabilityProfile", new { profileUid, capabilityUid = "spaceEfficiency", capabilityConstraints = new[] { "spaceEfficiency=ThinProvisioned" } });
            Assert.Equal("ThinProvisioned", ClusterDAL.Instance.CapabilityProfiles.SelectByUid(profileUid).Capabilities.Single().CapabilityConstraints[0].CapabilityProperties[0].Value);

            Success("RemoveCapabilityFromCapabilityProfile", new { profileUid, capabilityUid = "spaceEfficiency" });
            Assert.Empty(ClusterDAL.Instance.CapabilityProfiles.SelectByUid(profileUid).Capabilities);
            // The capabilities metadata is XML that names spaceEfficiency as element text.
            Assert.Contains(">spaceEfficiency</", (string)Success("GetSupportedCapabilitiesMetadata")["supportedCapabilitiesMetadata"]);
        }

        [Fact]
        public void StorageNodeProfileIsFilledAndChanged()
        {
            string nodeUid = Node();
            string profileUid = NodeProfile(nodeUid, "NoLoad");
            // The iqn is taken from a second profile loaded with LoadAll, because the NoLoad
            // profile under test starts empty.
            string iqn = ClusterDAL.Instance.StorageNodeProfiles.SelectByUid(NodeProfile(nodeUid)).ProtocolEndpoints[0];

            Success("AddProtocolEndpointToStorageNodeProfile", new { profileUid, protocolEndpointUid = iqn });
            Success("AddNetworkInterfaceToStorageNodeProfile", new { profileUid, ipAddress = "127.0.0.1" });
            // Usage flags are joined with a pipe, and the interface is named as address:port.
            Success("SetStorageNodeProfileNetworkInterfaceUsage", new { profileUid, netAddress = "127.0.0.1:3260", usage = "Control|SecondaryInterface" });
            // The HumanReadable format prints each field as Name = value inside brackets. The
            // flags print comma-separated.
            Assert.Equal("[Uid = 127.0.0.1:3260, NetAddress = 127.0.0.1, PortNumber = 3260, InterfaceUsagePurpose = Control, SecondaryInterface]",
                Success("GetStorageNodeProfileNetworkInterfaces", new { profileUid, outputFormat = "HumanReadable" })["networkInterfacesDtoList"]);
            Assert.Contains(">127.0.0.1:3260</", (string)Success("GetStorageNodeProfileNetworkInterfaces", new { profileUid, outputFormat = "XML" })["networkInterfacesDtoList"]);

            Success("RemoveProtocolEndpointFromStorageNodeProfile", new { profileUid, protocolEndpointUid = iqn });
            Success("RemoveNetworkInterfaceFromStorageNodeProfile", new { profileUid, ipAddress = "127.0.0.1" });
            DtoStorageNodeProfile stored = ClusterDAL.Instance.StorageNodeProfiles.SelectByUid(profileUid);
            // After both removals the stored profile lists neither endpoints nor interfaces.
            Assert.Empty(stored.ProtocolEndpoints.Concat(stored.InterfaceProfiles.Select(netInterface => netInterface.Uid)));
        }

        [Fact]
        public void DatastoreIsCreatedAndGetsAProfile()
        {
            string nodeUid = Node();
            string datastoreUid = Datastore(PredefinedObjects.SingleNodeThickProvisioned.Uid, nodeUid);

            Success("AddStorageNodeProfileToDatastore", new { datastoreUid, profileUid = NodeProfile(nodeUid) });
            // The datastore was created with one profile, so adding a second gives two.
            Assert.Equal(2, ClusterDAL.Instance.Datastore.SelectByUid(datastoreUid).StorageNodeProfiles.Count);
        }

        [Fact]
        public void VolumeIsCreatedBoundUnboundAndDeleted()
        {
            string nodeUid = Node();
            string datastoreUid = Datastore(PredefinedObjects.SingleNodeThickProvisioned.Uid, nodeUid);
            string volumeUid = (string)Success("CreateVirtualVolume", new { name = "volume", sizeInMb = 16L, type = "Data", datastoreUid, capabilityProfileUid = PredefinedObjects.SingleNodeThickProvisioned.Uid })["volumeUid"];
            // The volume's device id starts with the node uid followed by :ImageFile.
            Assert.StartsWith(nodeUid + ":ImageFile", service.GetVirtualVolume(volumeUid).Devices.Single());

            Dictionary<string, object> handle = Success("BindVirtualVolume", new { volumeUid });
            // The handle carries the node's endpoint iqn and host name localhost, plus an EUI-64
            // of 16 characters.
            Assert.Equal(new object[] { "iqn.2008-08.com.miverel:127.0.0.1-3261-vvols", "localhost", 16 },
                new[] { handle["protocolEndpointIqn"], handle["protocolEndpointHostName"], ((string)handle["protocolEndpointEui64"]).Length });
            Assert.NotEmpty((string)handle["lunId"]);

            Success("UnbindVirtualVolume", new { volumeUid });
            // DeleteObject needs the object's type besides its uid.
            Success("DeleteObject", new { objectUid = volumeUid, objectType = "MIVEREL_VirtualVolume" });
            Assert.Null(service.GetVirtualVolume(volumeUid));
        }

        [Fact]
        public void ObjectInfoIsGivenInEachOutputFormat()
        {
            string nodeUid = Node();

            Assert.Equal(new[] { "HumanReadable", "XML" }, Success("GetOutputFormats")["outputFormats"]);
            Dictionary<string, object> info = Success("GetObjectInfo", new { objectUid = nodeUid, outputFormat = "HumanReadable" });
            Assert.Equal(new[] { "MIVEREL_ClusterStorageNode", "node", "" }, new[] { info["type"], info["name"], info["description"] });
            // The HumanReadable raw data lists each key and quoted value in brackets, in the order
            // type, name, description.
            Assert.Equal("[Key = type, Value = 'MIVEREL_ClusterStorageNode'][Key = name, Value = 'node'][Key = description, Value = '']", info["rawData"]);
            Assert.Contains(">MIVEREL_ClusterStorageNode</", (string)Success("GetObjectInfo", new { objectUid = nodeUid, outputFormat = "XML" })["rawData"]);
        }

        [Fact]
        public void ClusterStateIsSavedAndLoaded()
        {
            // GetTempFileName creates an empty file, which SaveClusterState then writes.
            string file = Path.GetTempFileName();
            string nodeUid = Node();

            Success("SaveClusterState", new { file });
            // The reset clears the node, so only LoadClusterState can bring it back.
            service.ResetClusterState();
            Success("LoadClusterState", new { file });

            Assert.Equal("127.0.0.1", ClusterDAL.Instance.StorageNodes.SelectByUid(nodeUid).IpAddress);
            File.Delete(file);
        }

        [Fact]
        public void RefusedCallsAreReportedOrThrow()
        {
            string datastoreUid = Datastore(PredefinedObjects.SingleNodeThickProvisioned.Uid, Node());

            // The two cluster refusals are reported as messages in ReturnValue.
            Assert.Contains("Cluster already exists!", (string)Invoke("CreateCluster", new { name = "second", login = "admin", password = "secret" })["ReturnValue"]);
            Assert.Contains("Cluster not found!", (string)Invoke("DeleteCluster", new { clusterId = Guid.NewGuid().ToString() })["ReturnValue"]);
            // A type that doesn't match the object, or an empty datastore name, throws
            // ArgumentException instead.
            Assert.Throws<ArgumentException>(() => Invoke("DeleteObject", new { objectUid = datastoreUid, objectType = "MIVEREL_VirtualVolume" }));
            Assert.Throws<ArgumentException>(() => Invoke("CreateDatastore", new { name = "", sizeInMb = 1L, storageNodeProfileUid = "x", capabilityProfileUid = "y" }));
            // The refused delete left the datastore in place.
            Assert.NotNull(ClusterDAL.Instance.Datastore.SelectByUid(datastoreUid));
        }
    }
}
