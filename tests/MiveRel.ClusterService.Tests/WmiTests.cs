using System;
using System.Collections.Generic;
using System.Management.Instrumentation;
using MiveRel.ClusterService.Common;
using MiveRel.ClusterService.DAL;
using MiveRel.DTO;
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
            ClusterDAL.Instance.DropDatabase();
        }

        [Fact]
        public void InstalledClassesPublishAndRevokeTheClusterInstance()
        {
            WmiInstaller.InstallUninstallWmiPluginClasses(true);
            SwClusterData cluster = service.CreateCluster("wmi-cluster", "admin", "secret");
            Dictionary<string, object> instance = Assert.Single(InstrumentationManager.GetInstances("MIVEREL_Cluster"), i => cluster.Uid.Equals(i["ID"]));
            Assert.Equal("wmi-cluster", instance["Name"]);

            service.DeleteCluster(cluster.Uid);
            Assert.DoesNotContain(InstrumentationManager.GetInstances("MIVEREL_Cluster"), i => cluster.Uid.Equals(i["ID"]));
        }

        [Fact]
        public void UninstalledClassesAreReinstalledWhenAnInstanceIsPublished()
        {
            WmiInstaller.InstallUninstallWmiPluginClasses(false);
            Assert.Contains("Invalid class", Assert.ThrowsAny<Exception>(() => InstrumentationManager.GetInstances("MIVEREL_Cluster")).Message);

            SwClusterData cluster = service.CreateCluster("wmi-repaired", "admin", "secret");
            Assert.Contains(InstrumentationManager.GetInstances("MIVEREL_Cluster"), i => cluster.Uid.Equals(i["ID"]));
        }
    }
}
