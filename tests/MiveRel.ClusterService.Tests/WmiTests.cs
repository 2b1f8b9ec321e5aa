/*
 * Checks that cluster objects created, deleted, reset and reloaded through the cluster service
 * appear in, and leave, the instance lists that InstrumentationManager returns for each WMI class
 * name. Every test uses the service shared by the fixture, after the constructor resets its state.
 * Objects are matched to instances by comparing their Uid with the instance's ID entry.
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
using MiveRel.Utils;
using Xunit;

namespace MiveRel.ClusterService.Tests
{
    /// <summary>
    /// The WMI plug-in's schema install and its instances in the WMI stand-in, with the plug-in started by
    /// the cluster service.
    /// </summary>
    [Collection("Database")]
    public class WmiTests
    {
        private readonly ISwClusterService service;

        public WmiTests(ClusterServiceFixture fixture)
        {
            service = fixture.Service;
            // xUnit builds a new instance of this class for each test while the service stays
            // shared, so this reset gives every test an empty cluster.
            service.ResetClusterState();
        }

        [Fact]
        public void InstalledClassesPublishAndRevokeTheClusterInstance()
        {
            WmiInstaller.InstallUninstallWmiPluginClasses(true);
            SwClusterData cluster = service.CreateCluster("wmi-cluster", "admin", "secret");
            // Assert.Single with a predicate fails unless exactly one published cluster instance
            // carries this Uid, so a duplicate instance also fails the test.
            Dictionary<string, object> instance = Assert.Single(InstrumentationManager.GetInstances("MIVEREL_Cluster"), i => cluster.Uid.Equals(i["ID"]));
            Assert.Equal("wmi-cluster", instance["Name"]);

            service.DeleteCluster(cluster.Uid);
            Assert.DoesNotContain(InstrumentationManager.GetInstances("MIVEREL_Cluster"), i => cluster.Uid.Equals(i["ID"]));
        }

        [Fact]
        public void UninstalledClassesAreReinstalledWhenAnInstanceIsPublished()
        {
            // Uninstalling first makes the class lookup throw; the test then expects creating a
            // cluster to make the class queryable again.
            WmiInstaller.InstallUninstallWmiPluginClasses(false);
            Assert.Contains("Invalid class", Assert.ThrowsAny<Exception>(() => InstrumentationManager.GetInstances("MIVEREL_Cluster")).Message);

            SwClusterData cluster = service.CreateCluster("wmi-repaired", "admin", "secret");
            Assert.Contains(InstrumentationManager.GetInstances("MIVEREL_Cluster"), i => cluster.Uid.Equals(i["ID"]));
        }

        [Fact]
        public void InstancesFollowTheObjectsThroughRemoveResetAndLoad()
        {
            // Uses uid.Equals on the ID entry, so an ID stored as a non-string value never
            // matches.
            Func<string, string, bool> published = (className, uid) => InstrumentationManager.GetInstances(className).Any(i => uid.Equals(i["ID"]));
            string file = Path.GetTempFileName();
            service.CreateCluster("wmi-cluster", "admin", "secret");
            DtoStorageNode node = service.BindStorageNode("node", "127.0.0.1", 3261, "login", "password", "");
            DtoStorageNodeProfile profile = service.CreateStorageNodeProfile(node.Uid, "LoadAll", "profile", "");
            DtoDatastore datastore = service.CreateDatastore("datastore", 10240, new List<string> { profile.Uid }, new List<string> { PredefinedObjects.SingleNodeThickProvisioned.Uid }, "");
            DtoVirtualVolume volume = service.CreateVirtualVolume("volume", 16, "Data", datastore.Uid, null);
            Assert.True(published("MIVEREL_ClusterStorageNode", node.Uid) && published("MIVEREL_ClusterStorageNodeProfile", profile.Uid)
                && published("MIVEREL_Datastore", datastore.Uid) && published("MIVEREL_VirtualVolume", volume.Uid));

            service.DeleteObject(volume.Uid);
            Assert.False(published("MIVEREL_VirtualVolume", volume.Uid));

            // The state is saved before the reset so that the load below can restore the node and
            // datastore.
            service.SaveClusterState(file);
            service.ResetClusterState();
            Assert.False(published("MIVEREL_ClusterStorageNode", node.Uid));
            // After the reset, the predefined capability profile is still expected to be
            // published, unlike the bound node.
            Assert.True(published("MIVEREL_ClusterCapabilityProfile", PredefinedObjects.SingleNodeThickProvisioned.Uid));

            service.LoadClusterState(file);
            Assert.True(published("MIVEREL_ClusterStorageNode", node.Uid) && published("MIVEREL_Datastore", datastore.Uid));
            // Single() also fails unless exactly one service instance is published.
            Assert.Equal("OK", InstrumentationManager.GetInstances("MIVEREL_ClusterService").Single()["Status"]);
            File.Delete(file);
        }
    }
}
