using System;
using System.Diagnostics;
using System.Management.Instrumentation;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using Xunit;

namespace MiveRel.ClusterService.Tests
{
    /// <summary>
    /// The program's start, run the way its users run it, and the command-line flags that install the WMI
    /// classes. The program is run while the "Database" collection's service is not.
    /// </summary>
    [Collection("Program")]
    public class ProgramTests
    {
        [Fact]
        public void ConsoleModeStartsTheServiceAndALineStopsIt()
        {
            string wsdlUrl = "http://127.0.0.1:8811/miverel/services/clusterService?wsdl";
            ProcessStartInfo start = new ProcessStartInfo("mono", "MiveRelClusterService.exe --console")
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            using (Process program = Process.Start(start))
            {
                string line;
                // The first start also prints the addresses its certificate is bound to.
                while ((line = program.StandardOutput.ReadLine()) != null && line != "Service loaded") { }
                Assert.Equal("Service loaded", line);
                Assert.Contains("CreateCluster", new WebClient().DownloadString(wsdlUrl));
                using (TcpClient client = new TcpClient("127.0.0.1", 9991))
                using (SslStream tls = new SslStream(client.GetStream(), false, (sender, cert, chain, errors) => true))
                {
                    tls.AuthenticateAsClient("localhost");
                    Assert.Contains("CN=MiveRelVASA", tls.RemoteCertificate.Subject);
                }

                program.StandardInput.WriteLine();
                Assert.True(program.WaitForExit(60000));
            }
            Assert.Throws<WebException>(() => new WebClient().DownloadString(wsdlUrl));
        }

        [Fact]
        public void WmiFlagsInstallAndUninstallTheClassesThenExit()
        {
            RunProgram("--wmiuninstall");
            Assert.Contains("Invalid class", Assert.ThrowsAny<Exception>(() => InstrumentationManager.GetInstances("MIVEREL_Cluster")).Message);

            RunProgram("--WmiInstall", "--wmiuninstall");
            Assert.NotNull(InstrumentationManager.GetInstances("MIVEREL_Cluster"));
        }

        private static void RunProgram(params string[] args)
        {
            typeof(SwClusterService).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }
    }
}
