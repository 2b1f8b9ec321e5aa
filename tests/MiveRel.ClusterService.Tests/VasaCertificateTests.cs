using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
        public void RegeneratedHostCertificateReplacesTheStoredAndBoundOne()
        {
            string previous = VASASslCertHelper.CurrentServerCertificateHash;
            Assert.NotEmpty(StoredCertificates(previous));

            // As the plug-in's ResetVasa does: certificates reset while the provider is stopped, made anew as it starts.
            ClusterServiceFixture.RunOnOwnThread(() =>
            {
                Configuration.StopVASA();
                VASASslCertHelper.ResetCertificates();
                Configuration.StartVASA();
            });

            string certificate = VASASslCertHelper.CurrentServerCertificateHash;
            Assert.NotEqual(previous, certificate);
            Assert.Empty(StoredCertificates(previous));
            Assert.NotEmpty(StoredCertificates(certificate));
            using (HttpSecurityManager manager = HttpSecurityManager.Instance)
            {
                Assert.All(Configuration.GetAllHostIP(), ip => Assert.Equal(certificate, manager.GetBindedCertificateThumbprint(ip, Configuration.ServicePortNumber)));
            }
        }

        [Fact]
        public void HttpSecurityManagerThatFailedToInitializeIsNotKept()
        {
            // A file where the listener's configuration folder goes makes the initialization fail.
            string config = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(config);
            File.WriteAllText(Path.Combine(config, ".mono"), "");
            string previous = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            try
            {
                Assert.Throws<IOException>(() => HttpSecurityManager.Instance);
                Assert.Throws<IOException>(() => HttpSecurityManager.Instance);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", previous);
                Directory.Delete(config, true);
            }
        }

        [Fact]
        public void FirewallCheckProgramRemovesTheVasaRuleFirewallControlAdds()
        {
            new FirewallControl().OpenVasaPort();
            dynamic rule = Assert.Single(Rules(), r => r.Name == "VASA Provider");
            Assert.Equal(new object[] { 6, "9991", "NET_FW_RULE_DIR_IN", "NET_FW_ACTION_ALLOW" },
                new object[] { rule.Protocol, rule.LocalPorts, rule.Direction.ToString(), rule.Action.ToString() });

            Assembly.Load("FirewallCheck").EntryPoint.Invoke(null, new object[] { new string[0] });
            Assert.DoesNotContain(Rules(), r => r.Name == "VASA Provider");
        }

        /// <summary>
        /// The rules in the firewall, read as FirewallControl reads them.
        /// </summary>
        private static List<dynamic> Rules()
        {
            dynamic policy = Activator.CreateInstance(HNetCfg.ComActivation.GetTypeFromProgID("HNetCfg.FwPolicy2"));
            return ((IEnumerable)policy.Rules).Cast<dynamic>().ToList();
        }

        private static X509Certificate2Collection StoredCertificates(string thumbprint)
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                return store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false);
            }
            finally
            {
                store.Close();
            }
        }
    }
}
