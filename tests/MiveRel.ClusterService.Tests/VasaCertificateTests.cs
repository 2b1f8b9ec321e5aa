using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using MiveRel.ClusterService.Plugins.VASA;
using MiveRel.x509Tools;
using Xunit;

namespace MiveRel.ClusterService.Tests
{
    /// <summary>
    /// The VASA provider's certificates (local CA, host certificate, its binding for the https listener) and
    /// the firewall check program. The certificate files beside the assembly are the ones the VASA plug-in
    /// uses, hence the "Database" collection the plug-in's tests run in.
    /// </summary>
    [Collection("Database")]
    public class VasaCertificateTests
    {
        [Fact]
        public void RegeneratedHostCertificateReplacesTheStoredOneWithItsSerialNumber()
        {
            X509Certificate2 previous = GenerateHostCertificate();
            X509Certificate2 certificate = GenerateHostCertificate();
            Assert.Equal(previous.SerialNumber, certificate.SerialNumber);
            int port = GetFreePort();
            try
            {
                using (X509Store2 store = new X509Store2(StoreName.My, StoreLocation.LocalMachine, OpenFlags.ReadWrite))
                {
                    store.Add(previous);
                    store.Add(certificate);
                }
                using (HttpSecurityManager manager = HttpSecurityManager.Instance)
                {
                    manager.BindCertificateToAddress("127.0.0.1", port, certificate.Thumbprint);
                    Assert.Equal(certificate.Thumbprint, manager.GetBindedCertificateThumbprint("127.0.0.1", port));
                }
            }
            finally
            {
                Unbind(port, certificate, previous);
            }
        }

        [Fact]
        public void FirewallCheckProgramOpensFindsAndClosesTheVasaRule()
        {
            FirewallControl firewall = new FirewallControl();
            Assembly.Load("FirewallCheck").EntryPoint.Invoke(null, new object[] { new string[0] });
            Assert.False(firewall.IsRuleExists("VASA Provider"));

            Assert.True(FirewallControl.IsFirewallEnabled());

            firewall.OpenVasaPort();
            Assert.True(firewall.IsRuleExists("VASA Provider"));

            firewall.CloseVasaPort();
            Assert.False(firewall.IsRuleExists("VASA Provider"));
        }

        /// <summary>
        /// Local CA, certificate request and host certificate, as the plug-in makes them on its first start.
        /// </summary>
        private static X509Certificate2 GenerateHostCertificate()
        {
            string csrFilename = Path.Combine(VASASslCertHelper.ExecutingAssemblyLocation, "host.csr");
            File.Delete(Path.Combine(VASASslCertHelper.ExecutingAssemblyLocation, "LocalCA.serial"));
            Assert.True(VASASslCertHelper.GenerateCA(VASASslCertHelper.CaCertificateFilename));
            Assert.True(VASASslCertHelper.GenerateCSRFile(new List<string> { "localhost" }, new List<string>(), csrFilename));
            Assert.True(VASASslCertHelper.GenerateServerSSLCertificateFromCSR(csrFilename, VASASslCertHelper.HostSelfSignedCertificateFilename));
            return new X509Certificate2(VASASslCertHelper.HostSelfSignedCertificateFilename, "secret", X509KeyStorageFlags.Exportable);
        }

        private static int GetFreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void Unbind(int port, params X509Certificate2[] certificates)
        {
            using (HttpSecurityManager manager = HttpSecurityManager.Instance)
            {
                manager.UnbindCertificateFromAddress("127.0.0.1", port);
            }
            using (X509Store2 store = new X509Store2(StoreName.My, StoreLocation.LocalMachine, OpenFlags.ReadWrite))
            {
                foreach (X509Certificate2 certificate in certificates)
                {
                    store.Remove(certificate);
                }
            }
        }
    }
}
