/*
 * Starts the cluster service program in three ways and checks it from outside: as a mono process
 * in console mode, inside a separate application domain with ServiceBase's service loop replaced,
 * and through its entry point with WMI flags. The checks use the WSDL on port 8811, the TLS
 * listener on port 9991 and WMI. StartProgram returns once the output says Service loaded, and
 * StopProgram sends an empty line and waits for the process to exit, so every started process is
 * stopped before the next one starts. The restart test reuses one channel across two processes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management.Instrumentation;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.ServiceProcess;
using MiveRel.ClusterService.Common;
using MiveRel.DTO.Server;
using MiveRel.DTO.VirtualVolume;
using MiveRel.ClusterService.DAL;
using MiveRelXLib;
using Xunit;

namespace MiveRel.ClusterService.Tests
{
    /// <summary>
    /// The program's start in console and service mode, run the way its users run it, a volume that outlives
    /// a restart of the program, and the command-line flags that install the WMI classes. The program is run
    /// while the "Database" collection's service is not.
    /// </summary>
    [Collection("Program")]
    public class ProgramTests
    {
        /// <summary>
        /// Both the WCF channel and the WSDL download use this address. A WSDL that downloads and
        /// names CreateCluster shows the host is up, and a WebException shows it is down.
        /// </summary>
        private const string ServiceUrl = "http://127.0.0.1:8811/miverel/services/clusterService";
        private const string WsdlUrl = ServiceUrl + "?wsdl";

        [Fact]
        public void ConsoleModeStartsTheServiceAndALineStopsIt()
        {
            using (Process program = StartProgram())
            {
                Assert.Contains("CreateCluster", new WebClient().DownloadString(WsdlUrl));
                // The validation callback accepts any certificate, so the handshake completes and
                // the served certificate's subject can be checked.
                using (TcpClient client = new TcpClient("127.0.0.1", 9991))
                using (SslStream tls = new SslStream(client.GetStream(), false, (sender, cert, chain, errors) => true))
                {
                    tls.AuthenticateAsClient("localhost");
                    Assert.Contains("CN=MiveRelVASA", tls.RemoteCertificate.Subject);
                }

                // Stopped inside the using block, while the process handle is still open; Dispose
                // afterwards only releases the handle.
                StopProgram(program);
            }
            Assert.Throws<WebException>(() => new WebClient().DownloadString(WsdlUrl));
        }

        [Fact]
        public void ServiceModeStartsTheServiceAndStoppingItDisposesEverything()
        {
            // As mono-service runs a service: in an application domain of its own, the program's Main hands
            // its services to ServiceBase.RunService, which starts them and, when told to, stops them.
            AppDomain domain = AppDomain.CreateDomain("service", null, AppDomain.CurrentDomain.SetupInformation);
            // Unloading in finally drops the domain, and the ServiceBase field changed inside it,
            // even when an assertion fails.
            try
            {
                // ServiceRunner is a MarshalByRefObject, so this returns a proxy and Run executes
                // in the new domain, away from the test runner's own ServiceBase.
                ServiceRunner runner = (ServiceRunner)domain.CreateInstanceAndUnwrap(typeof(ServiceRunner).Assembly.FullName, typeof(ServiceRunner).FullName);
                ClusterServiceFixture.RunOnOwnThread(runner.Run);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Replaces ServiceBase's private static RunService delegate with MainLoop, so the services
        /// the program's Main hands over arrive here instead of the real loop.
        /// </summary>
        public class ServiceRunner : MarshalByRefObject
        {
            public void Run()
            {
                FieldInfo runService = typeof(ServiceBase).GetField("RunService", BindingFlags.Static | BindingFlags.NonPublic);
                // Binds the private instance method MainLoop to this runner with the field's own
                // delegate type, so MainLoop's signature must match that type.
                runService.SetValue(null, Delegate.CreateDelegate(runService.FieldType, this, nameof(MainLoop)));
                RunProgram();
            }

            private void MainLoop(ServiceBase[] services)
            {
                ServiceBase service = Assert.Single(services);
                BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
                // OnStart and OnStop are protected, so they are reached through reflection,
                // OnStart with an empty argument array as a host passes it.
                service.GetType().GetMethod("OnStart", flags).Invoke(service, new object[] { new string[0] });
                Assert.Contains("CreateCluster", new WebClient().DownloadString(WsdlUrl));

                service.GetType().GetMethod("OnStop", flags).Invoke(service, null);
                // After OnStop the HTTP endpoint, the 9991 listener and all MIVEREL_ClusterService
                // WMI instances must be gone.
                Assert.Throws<WebException>(() => new WebClient().DownloadString(WsdlUrl));
                Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", 9991));
                Assert.Empty(InstrumentationManager.GetInstances("MIVEREL_ClusterService"));
            }
        }

        [Fact]
        public void VolumeMadeBeforeARestartIsBoundAndDeletedAfterIt()
        {
            // BasicHttpBinding sends each call as its own HTTP request, so this one channel serves
            // both runs of the program.
            ISwClusterService client = new ChannelFactory<ISwClusterService>(new BasicHttpBinding(), ServiceUrl).CreateChannel();
            string thick = PredefinedObjects.SingleNodeThickProvisioned.Uid;
            // A unique name makes the later file search match only this volume's files, which
            // begin with the name and an underscore.
            string name = "restart" + Guid.NewGuid().ToString("N");
            DtoVirtualVolume volume;
            string handles;
            using (Process program = StartProgram())
            {
                client.ResetClusterState();
                client.CreateCluster("cluster", "admin", "secret");
                DtoStorageNode node = client.BindStorageNode("node", "127.0.0.1", 3261, "login", "password", "");
                DtoDatastore datastore = client.CreateDatastore("datastore", 10240,
                    new List<string> { client.CreateStorageNodeProfile(node.Uid, "LoadAll", "profile", "").Uid }, new List<string> { thick }, "");
                volume = client.CreateVirtualVolume(name, 4, "Data", datastore.Uid, thick);
                // Keeps the binding's identifiers as one string to compare after the restart.
                handles = Handles(Assert.Single(client.BindVirtualVolume(volume.Uid)));
                client.UnbindVirtualVolume(volume.Uid);
                StopProgram(program);
            }
            string file = Assert.Single(new MiveRelX().CreateServer("127.0.0.1", 3261).StoragePools.Cast<IStoragePool>()
                .SelectMany(pool => Directory.GetFiles(pool.Path, name + "_*")));

            using (Process program = StartProgram())
            {
                // The restarted program must bind the volume to the same target, LUN and EUI-64
                // id, and report the 4 MB size.
                Assert.Equal(handles, Handles(Assert.Single(client.BindVirtualVolume(volume.Uid))));
                Assert.Equal(4, client.GetSpaceStatsForVirtualVolume(new[] { volume.Uid }).Single().SizeMb);
                client.UnbindVirtualVolume(volume.Uid);
                client.DeleteObject(volume.Uid);
                Assert.False(File.Exists(file));
                StopProgram(program);
            }
        }

        [Fact]
        public void WmiFlagsInstallAndUninstallTheClassesThenExit()
        {
            RunProgram("--wmiuninstall");
            Assert.Contains("Invalid class", Assert.ThrowsAny<Exception>(() => InstrumentationManager.GetInstances("MIVEREL_Cluster")).Message);

            // The assertion below requires the class to exist after this run, though the uninstall
            // flag is passed too.
            RunProgram("--WmiInstall", "--wmiuninstall");
            Assert.NotNull(InstrumentationManager.GetInstances("MIVEREL_Cluster"));
        }

        private static string Handles(DtoVirtualVolumeHandle handle)
        {
            return string.Join(" ", handle.ProtocolEndpoint.Iqn, handle.LunId, handle.ProtocolEndpoint.Eui64Id);
        }

        /// <summary>
        /// The program in console mode, once it has said it is loaded. The first start also prints the
        /// addresses its certificate is bound to.
        /// </summary>
        private static Process StartProgram()
        {
            // UseShellExecute must be false for the redirected streams, which StartProgram reads
            // and StopProgram writes.
            Process program = Process.Start(new ProcessStartInfo("mono", "MiveRelClusterService.exe --console")
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            string line;
            // Skips earlier lines such as the certificate addresses; if output ends first, line is
            // null and the assertion fails instead of the loop hanging.
            while ((line = program.StandardOutput.ReadLine()) != null && line != "Service loaded") { }
            Assert.Equal("Service loaded", line);
            return program;
        }

        private static void StopProgram(Process program)
        {
            // An empty line on standard input ends console mode.
            program.StandardInput.WriteLine();
            Assert.True(program.WaitForExit(60000));
        }

        private static void RunProgram(params string[] args)
        {
            // Runs Main in this domain; the arguments array is wrapped because Invoke takes the
            // parameters as an object array.
            typeof(SwClusterService).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }
    }
}
