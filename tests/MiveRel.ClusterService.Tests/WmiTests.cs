using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Instrumentation;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using MiveRel.ClusterService.Common;
using MiveRel.ClusterService.Common.ChangeTracker;
using MiveRel.ClusterService.Plugins.WMI;
using MiveRel.DTO;
using MiveRel.Utils;
using MiveRel.Utils.Log;
using Xunit;

namespace MiveRel.ClusterService.Tests
{
    /// <summary>
    /// The WMI plug-in's schema install and its instances in the WMI stand-in. The plug-in is a process-wide
    /// singleton that the cluster service also initializes, hence the "Database" collection.
    /// </summary>
    [Collection("Database")]
    public class WmiTests
    {
        [Fact]
        public void InstalledClassesPublishAndRevokeTheClusterInstance()
        {
            WmiInstaller.InstallUninstallWmiPluginClasses(true);
            SwClusterData cluster = new SwClusterData { Uid = Guid.NewGuid().ToString(), Name = "wmi-cluster", Description = "published" };
            WMIProviderPlugin plugin = WMIProviderPlugin.Instance;
            try
            {
                plugin.Initialize(ClusterServiceProxy.Make(cluster));
                Dictionary<string, object> instance = Assert.Single(InstrumentationManager.GetInstances("MIVEREL_Cluster"), i => cluster.Uid.Equals(i["ID"]));
                Assert.Equal("wmi-cluster", instance["Name"]);

                plugin.OnObjectRemoved(this, new ObjectRemovedEventArgs { RemovedObject = cluster });
                Assert.DoesNotContain(InstrumentationManager.GetInstances("MIVEREL_Cluster"), i => cluster.Uid.Equals(i["ID"]));
            }
            finally
            {
                plugin.Dispose();
            }
        }

        [Fact]
        public void UninstalledClassesAreReinstalledByThePlaceholderCheck()
        {
            WmiInstaller.InstallUninstallWmiPluginClasses(false);
            Assert.Contains("Invalid class", Assert.ThrowsAny<Exception>(() => InstrumentationManager.GetInstances("MIVEREL_Cluster")).Message);

            SwClusterData cluster = new SwClusterData { Uid = Guid.NewGuid().ToString(), Name = "wmi-repaired" };
            WMIProviderPlugin plugin = WMIProviderPlugin.Instance;
            try
            {
                plugin.Initialize(ClusterServiceProxy.Make(cluster));
                Assert.Contains(InstrumentationManager.GetInstances("MIVEREL_Cluster"), i => cluster.Uid.Equals(i["ID"]));
                plugin.OnObjectRemoved(this, new ObjectRemovedEventArgs { RemovedObject = cluster });
            }
            finally
            {
                plugin.Dispose();
            }
        }

        /// <summary>
        /// The cluster service as the plug-in reaches it: its logger, its pid and its objects; event
        /// subscriptions are accepted and ignored.
        /// </summary>
        private class ClusterServiceProxy : RealProxy
        {
            private readonly List<DtoBase> objects;

            private ClusterServiceProxy(DtoBase[] objects)
                : base(typeof(ISwClusterService))
            {
                this.objects = objects.ToList();
            }

            public static ISwClusterService Make(params DtoBase[] objects)
            {
                return (ISwClusterService)new ClusterServiceProxy(objects).GetTransparentProxy();
            }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                object result = call.MethodName == "get_LoggerHSHA" ? LogManager.GetLogger()
                    : call.MethodName == "get_ClusterServicePid" ? "WmiTests"
                    : call.MethodName == "GetClusterObjects" ? this.objects
                    : call.MethodName == "IsInitialized" ? (object)true : null;
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
