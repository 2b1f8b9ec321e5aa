/*
 * Hosts the provider's two WCF services on one fixed port, builds the URL the provider advertises,
 * stores which network interface to bind that URL to, and manages a firewall rule for the port.
 * StartVASA initializes certificates, fills the URI lists, builds both bindings and opens both
 * hosts; StopVASA empties the lists and URL and closes the hosts, so the two must alternate or the
 * lists gain a second entry per start. RestartVASA runs that pair after a delay. The bound address
 * comes from a MAC saved in the registry, matched against network interfaces that are up.
 * FirewallControl adds, checks and removes a single inbound TCP rule through COM firewall objects.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using System.Security.Cryptography;
using System.Text;
using MiveRel.ClusterService.Common;
using MiveRel.Utils.Registry;
using System.ServiceProcess;
using System.Management;
using MiveRel.DTO;
using System.DirectoryServices;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using MiveRel.ClusterService.Plugins.VASA.Types20;
using System.Threading;

namespace MiveRel.ClusterService.Plugins.VASA
{
    /// <summary>
    /// Static host for two WCF services on ServicePortNumber: a REST endpoint for static content
    /// and the SOAP 1.2 VASA 2.0 endpoint. StartVASA must run before
    /// HttpTransportRequireClientCertificate, which dereferences a field it sets.
    /// </summary>
    public class Configuration
    {
        static System.ServiceModel.ServiceHost _hostMetadata;
        static System.ServiceModel.ServiceHost _hostServiceVASA20;
        static System.ServiceModel.Channels.HttpsTransportBindingElement _vasaHttpTransport;

        /// <summary>
        /// The same port is used for both hosts, the advertised URL and the firewall rule's
        /// LocalPorts.
        /// </summary>
        public static readonly int ServicePortNumber = 9991;        
        /// <summary>
        /// StartVASA adds one URI to each list and StopVASA clears them; each host gets one
        /// endpoint per entry.
        /// </summary>
        static List<Uri> _uri_static_metadata_list = new List<Uri>();
        static List<Uri> _uri_ServiceVASA20_list = new List<Uri>();

        /// <summary>
        /// Null before the first StartVASA, and an empty string after StopVASA.
        /// </summary>
        static string _VASAUrl;

        public static string VASAUrl
        {
            get { return _VASAUrl; }
        }

        public static string GenerateVASAUrl()
        {
            string url = "";
            string bindingIP = GetBindingIP();
            if (!string.IsNullOrEmpty(bindingIP))
                url = string.Format("{0}://{1}:{2}/vasa", VASASslCertHelper.VASAProtocol, bindingIP, ServicePortNumber); 
            else
                url = string.Format("{0}://{1}:{2}/vasa", VASASslCertHelper.VASAProtocol, GetHostName(), ServicePortNumber);
            return url.ToLower();
        }

        public static string CurrentServerCertificateHash
        {
            get { return VASASslCertHelper.CurrentServerCertificateHash; }
        }

        public static bool HttpTransportRequireClientCertificate 
        { 
            get { return _vasaHttpTransport.RequireClientCertificate; }
            set { _vasaHttpTransport.RequireClientCertificate = value; }
        }

        public static FirewallControl firewall = new FirewallControl();

        public static object BlockIncomingConnectionsLock = new object();
        public static bool BlockIncomingConnections { get; set; }

        /// <summary>
        /// StopVASA resets this to null; no other code here assigns it.
        /// </summary>
        public static System.Threading.AutoResetEvent allowServiceStopEvent = null;

        /// <summary>
        /// Clearing the lists matters because StartVASA appends to them rather than replacing them.
        /// </summary>
        public static void StopVASA()
        {
            allowServiceStopEvent = null;

            _uri_static_metadata_list.Clear();
            _uri_ServiceVASA20_list.Clear();
            _VASAUrl = "";

            // Null when StartVASA never got as far as creating them.
            _hostServiceVASA20?.Close();
            _hostMetadata?.Close();
        }

        private const string VASARegistrySettings_BindToInterfaceMAC = "bindToInterfaceMAC";

        /// <summary>
        /// Null or empty clears the setting, so GetBindingIP returns null and the URL falls back to
        /// the host name. Otherwise the MAC is saved only when GetIpByPhysicalAddress finds an
        /// address for it; if not, the registry is left unchanged and VASA_BIND_TO_INWALID_MAC is
        /// returned. A saved value takes effect at the next StartVASA, where the URL is built.
        /// </summary>
        public static DtoStatus SaveVASABindToMAC(string bindToInterfaceMAC)
        {
            if (string.IsNullOrEmpty(bindToInterfaceMAC))
            {
                new ModifyRegistry().Write(VASARegistrySettings_BindToInterfaceMAC, "");
                return new DtoStatus(DtoStatus.EStatus.Success);
            }

            // Stripping separators matches the form PhysicalAddress.ToString gives, e.g.
            // "00-15-5D-01-02-03" becomes "00155D010203"; case is left as given because the
            // comparison lower-cases both sides.
            bindToInterfaceMAC = bindToInterfaceMAC.Replace(":", "");
            bindToInterfaceMAC = bindToInterfaceMAC.Replace("-", "");
            var checkIp = GetIpByPhysicalAddress(bindToInterfaceMAC);
            if (checkIp != null)
            {
                new ModifyRegistry().Write(VASARegistrySettings_BindToInterfaceMAC, bindToInterfaceMAC);
                return new DtoStatus(DtoStatus.EStatus.Success);
            }

            return new DtoStatus(DtoStatus.EStatus.VASA_BIND_TO_INWALID_MAC);
        }


        /// <summary>
        /// VASATypesNamespace and VASA20DataNamespace hold the same value.
        /// </summary>
        public const string VASATypesNamespace = "http://data.vasa.vim.vmware.com/xsd";

        public const string VASA20Namespace = "http://com.vmware.vim.vasa/2.0/xsd";


        public const string VASA20DataNamespace = "http://data.vasa.vim.vmware.com/xsd";
        public const string VASA20VvolDataNamespace = "http://vvol.data.vasa.vim.vmware.com/xsd";
        public const string VASA20PolicyDataNamespace = "http://policy.data.vasa.vim.vmware.com/xsd";
        public const string VASA20CapabilityPolicyDataNamespace = "http://capability.policy.data.vasa.vim.vmware.com/xsd";
        public const string VASA20TypesCapabilityPolicyDataNamespace = "http://types.capability.policy.data.vasa.vim.vmware.com/xsd";

        public const string VASA20ProfilePolicyDataNamespace = "http://profile.policy.data.vasa.vim.vmware.com/xsd";
        public const string VASA20ProviderCapabilityPolicyDataNamespace = "http://provider.capability.policy.data.vasa.vim.vmware.com/xsd";

        public const string VASASessionIDCookieKey = "VASASESSIONID";

        /// <summary>
        /// Certificates are initialized before the URL, the URIs or the transport read anything
        /// from VASASslCertHelper.
        /// </summary>
        public static void StartVASA()
        {
            VASASslCertHelper.InitializeCertificates();

            _VASAUrl = GenerateVASAUrl();
            // Both host base addresses always use the DNS host name, even when an interface MAC is
            // saved; only VASAUrl reflects the bound address.
            _uri_static_metadata_list.Add(new Uri(string.Format("{0}://{1}:{2}/", VASASslCertHelper.VASAProtocol, GetHostName(), ServicePortNumber)));
            _uri_ServiceVASA20_list.Add(new Uri(string.Format("{0}://{1}:{2}/services/vasa2", VASASslCertHelper.VASAProtocol, GetHostName(), ServicePortNumber)));

            _hostMetadata = new ServiceHost(typeof(StaticHTTPService), _uri_static_metadata_list.ToArray());

            // Transport security is given to the constructor: Mono ignores a security mode set
            // afterwards.
            WebHttpBinding wsb = new WebHttpBinding(WebHttpSecurityMode.Transport);
            // StrongWildcard ignores the host name when matching requests, so endpoints built on
            // the host name also answer on an IP address.
            wsb.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
            // No client credential on the static-content endpoint; client certificates apply only
            // to the VASA binding below.
            wsb.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;

            // One behavior instance is shared by every endpoint of the metadata host.
            WebHttpBehavior b = new WebHttpBehavior();

            foreach (Uri uri in _uri_static_metadata_list)
            {
                var ep = _hostMetadata.AddServiceEndpoint(typeof (IStaticHTTPService), wsb, uri);
                ep.Behaviors.Add(b);
            }

            _hostServiceVASA20 = new ServiceHost(typeof(ServiceVASA20), _uri_ServiceVASA20_list.ToArray());

            {
                CustomBinding cb = new CustomBinding();

                // UTF-8 without a byte order mark (System.Text.Encoding.UTF8 writes one before
                // the reply).
                cb.Elements.Add(new TextMessageEncodingBindingElement(
                    MessageVersion.Soap12, new UTF8Encoding(false)));

                // Kept in a field so HttpTransportRequireClientCertificate can read and change it
                // after start.
                _vasaHttpTransport = new HttpsTransportBindingElement();
                _vasaHttpTransport.RequireClientCertificate = VASASslCertHelper.HttpTransportRequireClientCertificate;
                // Streamed mode passes message bodies through without buffering them whole.
                _vasaHttpTransport.TransferMode = TransferMode.Streamed;
                _vasaHttpTransport.AllowCookies = true;

                // The transport element is added last, as a CustomBinding requires its transport
                // at the bottom of the stack.
                cb.Elements.Add(_vasaHttpTransport);

                cb.Name = "vasaServiceSoap12Binding";
                // The binding's name and namespace are what the published service description
                // shows.
                cb.Namespace = VASA20Namespace;

                foreach (Uri uri in _uri_ServiceVASA20_list)
                {
                    var ep = _hostServiceVASA20.AddServiceEndpoint(typeof (IServiceVASA20), cb, uri);
                    ep.Name = "vasaServiceHttpSoap12Endpoint";
                }

                #region web service metadata
                {
                    ServiceMetadataBehavior metadataBehavior = new ServiceMetadataBehavior();
                    // The host has https base addresses only, which plain HTTP GET cannot use.
                    metadataBehavior.HttpGetEnabled = false;
                    metadataBehavior.HttpsGetEnabled = true;
                    _hostServiceVASA20.Description.Behaviors.Add(metadataBehavior);
                }
                #endregion


                WCFFilter filter = new WCFFilter();
                _hostServiceVASA20.Description.Behaviors.Add(filter);

                // Client certificates are checked by VasaX509CertificateValidator instead of the
                // default chain validation.
                _hostServiceVASA20.Credentials.ClientCertificate.Authentication.CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.Custom;
                _hostServiceVASA20.Credentials.ClientCertificate.Authentication.CustomCertificateValidator = new VasaX509CertificateValidator();


            }

            // If either Open throws, the lists and URL already hold this start's values; StopVASA
            // clears them and closes whatever was created.
            _hostServiceVASA20.Open();

            _hostMetadata.Open();
        }

        public static int RestartVASA()
        {
            // Blocks the calling thread for 60 seconds before stopping, so that the reply of the
            // request that asked for the restart goes out first; RestartVASA_Async runs this on a
            // thread of its own. The result is always 0.
            System.Threading.Thread.Sleep(60000);
            StopVASA();
            StartVASA();

            return 0;
        }

        public static async Task RestartVASA_Async()
        {
            // A thread of its own, not a pool thread: on Mono the thread that opens the hosts
            // keeps a transaction scope that breaks its database access once they are closed.
            await Task.Factory.StartNew(() => RestartVASA(), TaskCreationOptions.LongRunning);
        }


        /// <summary>
        /// Get name of current host machine.
        /// </summary>
        /// <returns>current host name</returns>
        public static string GetHostName()
        {
            // The local machine's name resolved to its DNS host name.
            return Dns.GetHostEntry(Dns.GetHostName()).HostName;
        }

        /// <summary>
        /// Returns every DNS address of the local host as text, IPv4 and IPv6 alike, with no
        /// filtering.
        /// </summary>
        public static List<string> GetAllHostIP()
        {
            List<string> ret = new List<string>();

            IPHostEntry ip_host = Dns.GetHostEntry(Dns.GetHostName());

            foreach (var ip in ip_host.AddressList)
            {
                ret.Add(ip.ToString());
            }

            return ret;
        }

        /// <summary>
        /// Null when no MAC is saved, when no up interface has that MAC, or when the first such
        /// interface has no IPv4 address.
        /// </summary>
        public static string GetBindingIP()
        {
            string bindToInterfaceMAC = new ModifyRegistry().Read(VASARegistrySettings_BindToInterfaceMAC);

            if (string.IsNullOrEmpty(bindToInterfaceMAC))
                return null;

            var bindingAddress = GetIpByPhysicalAddress(bindToInterfaceMAC);

            if (bindingAddress == null)
                return null;

            return bindingAddress.ToString();
        }

        private static IPAddress GetIpFromUnicastAddresses(NetworkInterface @interface)
        {
            // Only IPv4 addresses count. None gives null; of several, the first is taken.
            return @interface.GetIPProperties().UnicastAddresses
                .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork)
                .Select(ip => ip.Address).FirstOrDefault();
        }

        private static IEnumerable<IPAddress> GetIpsForNetworkAdapters()
        {
            var adapters = from i in NetworkInterface.GetAllNetworkInterfaces()
                           where i.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up
                           select new { i.Name, ip = GetIpFromUnicastAddresses(i) };
            return adapters.Select(x => x.ip);
        }

        /// <summary>
        /// Returns the address of the first up interface whose MAC matches, or null when none
        /// matches; that address is itself null when the interface has no IPv4 address. The input
        /// must have no separators, since PhysicalAddress.ToString gives bare hex digits.
        /// </summary>
        private static IPAddress GetIpByPhysicalAddress(string physicalAddress)
        {
            var adapters = from i in NetworkInterface.GetAllNetworkInterfaces()
                           where i.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up
                           select new { i.Name, ip = GetIpFromUnicastAddresses(i), physicalAddress = i.GetPhysicalAddress().ToString().ToLower() };
            // Deferred query: Any and First each enumerate the interfaces again.
            var ips = adapters.Where(i => i.physicalAddress.Equals(physicalAddress.ToLower())).Select(i => i.ip);

            if (!ips.Any())
                return null;

            return ips.First();
        }
    }


    /// <summary>
    /// Manages one inbound rule identified only by its name, "VASA Provider"; a rule of the same
    /// name with other settings counts as present.
    /// </summary>
    public class FirewallControl
    {
        const string CLSID_FIREWALL_MANAGER = "{304CE942-6E39-40D8-943A-B913C40C9CD4}";

        const string RULE_NAME = "VASA Provider";

        const string RULE_DESCRIPTION = "Used to open port of VASA Provider.";

        const int PROTOCOL_TCP = 6;

        /// <summary>
        /// The CLSID-based manager is used only for the enabled check; the rule methods use the
        /// FwPolicy2 ProgID object.
        /// </summary>
        static NetFwTypeLib.INetFwMgr GetFirewallManager()
        {
            Type objectType = HNetCfg.ComActivation.GetTypeFromCLSID(new Guid(CLSID_FIREWALL_MANAGER));
            return Activator.CreateInstance(objectType) as NetFwTypeLib.INetFwMgr;
        }

        /// <summary>
        /// Reports the current profile only, not every profile.
        /// </summary>
        public static bool IsFirewallEnabled()
        {
            return GetFirewallManager().LocalPolicy.CurrentProfile.FirewallEnabled;
        }

        /// <summary>
        /// Scans all rules and stops at the first exact, case-sensitive name match.
        /// </summary>
        public bool IsRuleExists(string name)
        {
            bool isFound = false;
            NetFwTypeLib.INetFwPolicy2 manager;
            manager = (NetFwTypeLib.INetFwPolicy2)Activator.CreateInstance(HNetCfg.ComActivation.GetTypeFromProgID("HNetCfg.FwPolicy2"));
            manager.Rules.GetEnumerator();
            IEnumerator ie = manager.Rules.GetEnumerator();
            while (ie.MoveNext() == true)
            {
                NetFwTypeLib.INetFwRule rule = ie.Current as NetFwTypeLib.INetFwRule;
                if (rule != null && rule.Name == name)
                {
                    isFound = true;
                    break;
                }
            }
            return isFound;
        }

        /// <summary>
        /// Does nothing if a rule with this name exists; otherwise adds an enabled inbound TCP
        /// allow rule on ServicePortNumber (9991) for all interface types.
        /// </summary>
        public void OpenVasaPort()
        {
            if (IsRuleExists(RULE_NAME)) return;
            NetFwTypeLib.INetFwRule rule = (NetFwTypeLib.INetFwRule)Activator.CreateInstance(HNetCfg.ComActivation.GetTypeFromProgID("HNetCfg.FWRule"));
            rule.Action = NetFwTypeLib.NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
            rule.Description = RULE_DESCRIPTION;
            rule.Direction = NetFwTypeLib.NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN;
            rule.Protocol = PROTOCOL_TCP;
            rule.LocalPorts = Configuration.ServicePortNumber.ToString();
            rule.Enabled = true;
            rule.InterfaceTypes = "All";
            rule.Name = RULE_NAME;
            NetFwTypeLib.INetFwPolicy2 manager = (NetFwTypeLib.INetFwPolicy2)Activator.CreateInstance(HNetCfg.ComActivation.GetTypeFromProgID("HNetCfg.FwPolicy2"));
            manager.Rules.Add(rule);
        }

        public void CloseVasaPort()
        {
            // Removal is by name, after checking that a rule of that name exists.
            if (!IsRuleExists(RULE_NAME)) return;
            NetFwTypeLib.INetFwPolicy2 manager = (NetFwTypeLib.INetFwPolicy2)Activator.CreateInstance(HNetCfg.ComActivation.GetTypeFromProgID("HNetCfg.FwPolicy2"));
            manager.Rules.Remove(RULE_NAME);
        }
    }

}
