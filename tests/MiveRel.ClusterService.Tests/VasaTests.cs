/*
 * Talks to the running provider as a client would. Call wraps an operation in a SOAP 1.2 envelope,
 * posts it over https to services/vasa2 with the session cookie, and returns the body's single
 * element. Get fetches static files, and each request's validation callback records the presented
 * certificate in served. The session field is shared state: it is sent whenever it is non-null and
 * replaced by any Set-Cookie, so Session or setContext must run before calls that need a session.
 * Each test gets a reset cluster from the constructor, a container from Datastore where needed,
 * and plug-in commands through the WMI methods Task and VasaInfo call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management.Instrumentation;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using System.Xml.Serialization;
using MiveRel.ClusterService.Common;
using MiveRel.ClusterService.Plugins.VASA;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using Xunit;

namespace MiveRel.ClusterService.Tests
{
    /// <summary>
    /// The VASA 2.0 provider as vCenter and the plug-in's users reach it: SOAP 1.2 requests over https to the
    /// running service's provider (port 9991), its static files, and the plug-in commands through the WMI tasks.
    /// </summary>
    [Collection("Database")]
    public class VasaTests
    {
        /// <summary>
        /// Call builds the envelope and FaultDetail matches Body, Fault and Detail with this
        /// namespace, so responses must use SOAP 1.2 element names.
        /// </summary>
        private static readonly XNamespace Soap = "http://www.w3.org/2003/05/soap-envelope";
        /// <summary>
        /// Namespace of every request's operation element.
        /// </summary>
        private const string Vasa = "http://com.vmware.vim.vasa/2.0/xsd";
        /// <summary>
        /// Namespace of data elements inside requests, such as metadata name/value pairs and the
        /// vvol handle's uniqueIdentifier.
        /// </summary>
        private const string Data = "http://data.vasa.vim.vmware.com/xsd";
        /// <summary>
        /// Datastores made here allow this profile, and the provider reports it as the container's
        /// default and resource profile.
        /// </summary>
        private const string VmwareThickProfile = "7508ed62-e4a9-4cf1-9ef9-fb1f07b72bc1";

        private readonly ISwClusterService service;
        private readonly SwClusterData cluster;
        /// <summary>
        /// Sent as the session cookie when non-null; Call overwrites it from any Set-Cookie in a
        /// response.
        /// </summary>
        private string session;
        /// <summary>
        /// The certificate presented on the latest https request, set by Request's validation
        /// callback.
        /// </summary>
        private X509Certificate2 served;

        /// <summary>
        /// xUnit builds a new instance per test, so each test starts from a reset state with one
        /// cluster that admin/secret logs in to.
        /// </summary>
        public VasaTests(ClusterServiceFixture fixture)
        {
            service = fixture.Service;
            service.ResetClusterState();
            cluster = service.CreateCluster("vasa-cluster", "admin", "secret");
        }

        [Fact]
        public void ClusterLoginRegistersVCenterWhoseSessionAndCaSignedCertificateTheProviderThenUses()
        {
            // From freshly made certificates, without a registered vCenter CA.
            service.ResetVasa("");
            // The local CA certificate as base64 followed by an encoded CR LF, the form the
            // registration operations are sent it in.
            string caCertificate = Convert.ToBase64String(File.ReadAllBytes(Path.Combine(VASASslCertHelper.ExecutingAssemblyLocation, "LocalCA.cer"))) + "&#13;&#10;";
            string csrFilename = Path.GetTempFileName();
            string signedFilename = Path.GetTempFileName();
            try
            {
                // A wrong password is refused with an InvalidLogin fault before any session
                // exists.
                XElement refused = Call("registerCACertificatesAndCRLs", "<providerUserName>admin</providerUserName><providerPassword>wrong</providerPassword><caRootCert>" + caCertificate + "</caRootCert>");
                Assert.Equal("InvalidLogin", FaultDetail(refused));
                XElement registered = Call("registerCACertificatesAndCRLs", "<providerUserName>admin</providerUserName><providerPassword>secret</providerPassword><caRootCert>" + caCertificate + "</caRootCert>");
                Assert.Equal("0", Value(registered, "sessionId"));

                // Neither the registration alone nor an unknown cookie value gives a session these
                // operations accept; all answer InvalidSession.
                Assert.Equal("InvalidSession", FaultDetail(Call("queryArrays")));
                session = "unknown";
                Assert.Equal("InvalidSession", FaultDetail(Call("queryArrays")));
                Assert.Equal("InvalidSession", FaultDetail(Call("refreshCACertificatesAndCRLs", "<caRootCert>" + caCertificate + "</caRootCert>")));
                Assert.Equal("InvalidSession", FaultDetail(Call("requestCSR")));
                // setContext opens a session, after which queryArrays reports the cluster uid in
                // lower case.
                Session();
                Assert.Equal(cluster.Uid.ToLower(), Value(Call("queryArrays"), "uniqueIdentifier"));

                // The certificate request signed by a CA (here the provider's own) becomes the provider's certificate.
                File.WriteAllText(csrFilename, Value(Call("requestCSR"), "return"));
                // Signs the provider's CSR with its own local CA into a file protected by the
                // password secret, the one used below to load it.
                Assert.True(VASASslCertHelper.GenerateServerSSLCertificateFromCSR(csrFilename, signedFilename));
                X509Certificate2 signed = new X509Certificate2(signedFilename, "secret");
                string providerCertificate = "<providerCert>" + Convert.ToBase64String(signed.RawData) + "&#13;&#10;</providerCert><forceApply>true</forceApply>";
                // The session is set aside so the registration goes without a cookie and is
                // refused, then restored for the accepted call.
                string opened = session;
                session = null;
                Assert.Equal("InvalidSession", FaultDetail(Call("registerCASignedProviderCertificate", providerCertificate)));
                session = opened;
                Call("registerCASignedProviderCertificate", providerCertificate);
                // The reported hash changes at once, before the listener actually serves the new
                // certificate.
                Assert.Equal(signed.Thumbprint, VasaInfo()["serverCertificateHash"]);

                // A minute after the registration the hosts restart and serve it (Mono's listener takes a
                // certificate when it starts).
                DateTime deadline = DateTime.Now.AddSeconds(120);
                // Polls every 5 seconds for up to 120; Served returns null while the provider is
                // not answering during its restart, which keeps the loop going.
                while (Served() != signed.Thumbprint && DateTime.Now < deadline)
                {
                    Thread.Sleep(5000);
                }
                Assert.Equal(signed.Thumbprint, Served());
                // The service still reaches its database after the hosts were stopped and started again.
                Assert.Equal("queryVirtualVolumeResponse", Call("queryVirtualVolume", "<searchConstraint><key xmlns=\"http://vvol.data.vasa.vim.vmware.com/xsd\">VMW_VmID</key><value xmlns=\"http://vvol.data.vasa.vim.vmware.com/xsd\">vm-1</value></searchConstraint>").Name.LocalName);
            }
            finally
            {
                // Runs even when an assertion fails, so the temporary files go and later tests in
                // the collection start from fresh certificates without the registered CA.
                File.Delete(csrFilename);
                File.Delete(signedFilename);
                service.ResetVasa("");
            }
        }

        [Fact]
        public void QueriesDescribeTheClusterAsAnArrayWithItsNodesDatastoresProfilesAndEndpoints()
        {
            // Container ids are compared in lower case, the form the provider's answers use.
            string container = Datastore();
            DtoCapabilityProfile cached = service.CreateCapabilityProfile("cached", "");
            // The capability and its cacheL1Mode parameter, whose lower-case ids the metadata
            // check below looks for.
            service.AddCapabilityToCapabilityProfile(cached.Uid, "cacheL1", new List<DtoParameter> { new DtoParameter { Name = "cacheL1Mode", Value = "WriteThrough" } });
            Session();

            Assert.Equal(cluster.Uid.ToLower(), Value(Call("queryArrays"), "uniqueIdentifier"));
            Assert.Equal(4, Values(Call("queryCatalog"), "catalogUri").Count());
            Assert.Equal("127.0.0.1", Value(Call("queryStorageProcessors"), "spIdentifier"));
            // No storage ports exist, so the response element has no children.
            Assert.Empty(Call("queryStoragePorts").Elements());
            Assert.Equal("datastore", Value(Call("queryStorageContainer", "<containerId>" + container + "</containerId>"), "name"));
            // A null parameter string sends the operation as an empty element, and the provider
            // still answers with the one datastore's container.
            Assert.Equal(container, Value(Call("queryStorageContainerForArray", null), "return"));
            Assert.Equal(VmwareThickProfile, Value(Call("queryCapabilityProfileForResource", "<resourceID>" + container + "</resourceID>"), "profileId"));
            // Without a resourceID the same thick profile is reported.
            Assert.Equal(VmwareThickProfile, Value(Call("queryCapabilityProfileForResource", null), "profileId"));
            Assert.Equal(VmwareThickProfile, Value(Call("queryDefaultProfileForStorageContainer", "<containerId>" + container + "</containerId>"), "profileId"));
            Assert.Equal(container, Value(Call("spaceStatsForStorageContainer", "<containerId>" + container + "</containerId>"), "objectId"));

            // The profile's capability and property ids are those of the capability metadata.
            XElement metadata = Call("queryCapabilityMetadata");
            Assert.Equal("v8:schema:com.miverel.vsan.vasaprovider.cap.schema.v1", Value(metadata, "schemaId"));
            IEnumerable<string> ids = Values(Call("queryCapabilityProfile", "<profileId>" + cached.Uid.ToLower() + "</profileId>"), "id");
            // Intersect keeps the profile's order and drops ids absent from the metadata, so both
            // ids must be in both, cachel1 first in the profile.
            Assert.Equal(new[] { "cachel1", "cachel1mode" }, ids.Intersect(Values(metadata, "id")));

            string endpoint = Value(Call("queryProtocolEndpointForArray", "<arrayId>" + cluster.Uid.ToLower() + "</arrayId>"), "return");
            // Endpoint ids are eui. followed by sixteen lower-case hex digits.
            Assert.Matches("^eui\\.[0-9a-f]{16}$", endpoint);
            Assert.Equal(endpoint, Value(Call("queryProtocolEndpoint", "<peId>" + endpoint + "</peId>"), "lunId"));
        }

        [Fact]
        public void VirtualVolumeIsCreatedBoundDescribedFoundByItsMetadataUnboundAndDeleted()
        {
            string container = Datastore();
            Session();
            // Two metadata entries naming the volume disk and typing it Data; each declares the d
            // prefix itself because they are separate elements.
            string metadata = "<metadata xmlns:d=\"" + Data + "\"><d:parameterName>VMW_VVolName</d:parameterName><d:parameterValue>disk</d:parameterValue></metadata>"
                + "<metadata xmlns:d=\"" + Data + "\"><d:parameterName>VMW_VVolType</d:parameterName><d:parameterValue>Data</d:parameterValue></metadata>";

            // The creation answers with a task id, not the volume; its result is read through
            // getTaskUpdate.
            string task = Value(Call("createVirtualVolume", "<containerId>" + container + "</containerId><vvolType>Data</vvolType><storageProfile><profileId xmlns=\"http://profile.policy.data.vasa.vim.vmware.com/xsd\">"
                + VmwareThickProfile + "</profileId></storageProfile><sizeInMB>100</sizeInMB>" + metadata), "taskId");
            // Asked once without polling; it must already be Success and carry the new volume's id
            // as result.
            XElement update = Call("getTaskUpdate", "<taskId>" + task + "</taskId>");
            Assert.Equal("Success", Value(update, "taskState"));
            string vvol = Value(update, "result");

            XElement bound = Call("bindVirtualVolume", "<vvolId>" + vvol + "</vvolId><bindContext>host</bindContext><containerCookie>cookie</containerCookie>");
            // The bound volume's lunId is the array's protocol endpoint id.
            Assert.Equal(Value(Call("queryProtocolEndpointForArray"), "return"), Value(bound, "lunId"));
            Call("updateVirtualVolumeMetaData", "<vvolId>" + vvol + "</vvolId><keyValuePair xmlns:d=\"" + Data + "\"><d:parameterName>VMW_VmID</d:parameterName><d:parameterValue>vm-1</d:parameterValue></keyValuePair>");
            // After the metadata update the volume can be found by its VMW_VmID value and shows it
            // in its info.
            Assert.Equal(vvol, Value(Call("queryVirtualVolume", "<searchConstraint><key xmlns=\"http://vvol.data.vasa.vim.vmware.com/xsd\">VMW_VmID</key><value xmlns=\"http://vvol.data.vasa.vim.vmware.com/xsd\">vm-1</value></searchConstraint>"), "return"));
            Assert.Contains("vm-1", Values(Call("queryVirtualVolumeInfo", "<vvolId>" + vvol + "</vvolId>"), "parameterValue"));
            // The logical size comes back as 100, the sizeInMB the volume was created with.
            Assert.Equal("100", Value(Call("spaceStatsForVirtualVolume", "<vvolId>" + vvol + "</vvolId>"), "logical"));
            Assert.Equal(vvol, Value(Call("unbindVirtualVolume", "<vvolHandle><uniqueIdentifier xmlns=\"" + Data + "\">" + vvol + "</uniqueIdentifier></vvolHandle><unbindContext>host</unbindContext>"), "uniqueId"));

            Call("deleteVirtualVolume", "<vvolId>" + vvol + "</vvolId>");
            // A second delete of the same id faults with StorageFault, and asking for its info
            // also answers with a Fault.
            Assert.Equal("StorageFault", FaultDetail(Call("deleteVirtualVolume", "<vvolId>" + vvol + "</vvolId>")));
            Assert.Equal("Fault", Call("queryVirtualVolumeInfo", "<vvolId>" + vvol + "</vvolId>").Name.LocalName);
        }

        [Fact]
        public void BoundVolumeResultCarriesItsLogicalSize()
        {
            StringWriter xml = new StringWriter();
            // XmlSerializer must write vvolLogicalSize as an element holding 100.
            new XmlSerializer(typeof(Plugins.VASA.Types20.BatchVirtualVolumeHandleResult)).Serialize(xml, new Plugins.VASA.Types20.BatchVirtualVolumeHandleResult { vvolId = "vvol", vvolLogicalSize = 100 });
            Assert.Contains(">100</vvolLogicalSize>", xml.ToString());
        }

        [Fact]
        public void ProtocolEndpointEqualsNoOtherObject()
        {
            Plugins.VASA.Types20.ProtocolEndpoint endpoint = new Plugins.VASA.Types20.ProtocolEndpoint { uniqueIdentifier = "eui.0000000000000001" };
            // Equals is false for null, for a string equal to the id and for an endpoint whose id
            // is unset.
            Assert.False(endpoint.Equals(null));
            Assert.False(endpoint.Equals(endpoint.uniqueIdentifier));
            Assert.False(endpoint.Equals(new Plugins.VASA.Types20.ProtocolEndpoint()));
        }

        [Fact]
        public void StaticFilesServeTheVersionTheServiceDescriptionAndTheMessageCatalogs()
        {
            Assert.Contains("/services/vasa2", Get("version.xml"));
            // The vasa path serves the same text as version.xml.
            Assert.Equal(Get("version.xml"), Get("vasa"));
            Assert.Contains("vasaServiceSoap12Binding", Get("services/vasaService"));
            Assert.Contains("com.miverel.vsan.vasaprovider.capabilityobjectschema.vendorInfo.info.vvol.label", Get("locale/en/policy.vmsg"));
            foreach (string catalog in new[] { "fault", "event", "alarm" })
            {
                // Each catalog must hold at least one key = "value" entry.
                Assert.Contains(" = \"", Get("locale/en/" + catalog + ".vmsg"));
            }
        }

        [Fact]
        public void VasaInfoNamesTheProviderAndItsCertificateAndResetVasaRenewsIt()
        {
            Dictionary<string, object> info = VasaInfo();
            Uri url = new Uri((string)info["VASAUrl"]);
            Assert.Equal("https", url.Scheme);
            Assert.Equal(9991, url.Port);
            // Get records the certificate presented now, which must match the reported hash.
            Get("vasa");
            Assert.Equal(served.Thumbprint, info["serverCertificateHash"]);

            // A MAC that matches no interface is refused with this message, and the certificate
            // hash stays the same.
            Assert.Contains("VASA_BIND_TO_INWALID_MAC", (string)Task("ResetVASA", "02:00:00:00:00:99"));
            Assert.Equal(info["serverCertificateHash"], VasaInfo()["serverCertificateHash"]);

            // An empty MAC resets without binding to an interface, renews the certificate, and the
            // next request is served with the new one.
            Assert.Equal("Success", Task("ResetVASA", ""));
            string renewed = (string)VasaInfo()["serverCertificateHash"];
            Assert.NotEqual(info["serverCertificateHash"], renewed);
            Get("vasa");
            Assert.Equal(renewed, served.Thumbprint);
        }

        /// <summary>
        /// The thumbprint of the certificate the provider serves; null while it does not answer.
        /// </summary>
        private string Served()
        {
            // A WebException that carries no response, such as a refused connection while the
            // provider restarts, counts as not answering.
            try
            {
                Get("vasa");
                return served.Thumbprint;
            }
            catch (WebException)
            {
                return null;
            }
        }

        private static object Task(string task, string mac)
        {
            // Invokes a method of the MIVEREL_ClusterService WMI class with the MAC as
            // bindToInterfaceMAC and returns ReturnValue unchecked, so callers test for Success or
            // a message.
            return InstrumentationManager.InvokeMethod("MIVEREL_ClusterService", task, new Dictionary<string, object> { { "bindToInterfaceMAC", mac } })["ReturnValue"];
        }

        private static Dictionary<string, object> VasaInfo()
        {
            // Takes no parameters; the result also carries VASAUrl and serverCertificateHash,
            // which the tests read.
            Dictionary<string, object> info = InstrumentationManager.InvokeMethod("MIVEREL_ClusterService", "GetVASAInfo", null);
            Assert.Equal("Success", info["ReturnValue"]);
            return info;
        }

        /// <summary>
        /// A storage node at this machine's storage server, its profile and a datastore with the VMware thick profile.
        /// </summary>
        private string Datastore()
        {
            // The storage server on this machine at port 3261, the same one ProgramTests lists
            // pools from.
            DtoStorageNode node = service.BindStorageNode("node", "127.0.0.1", 3261, "login", "password");
            DtoStorageNodeProfile profile = service.CreateStorageNodeProfile(node.Uid, "LoadAll", "profile");
            return service.CreateDatastore("datastore", 10240, new List<string> { profile.Uid }, new List<string> { VmwareThickProfile }, "").Uid.ToLower();
        }

        private void Session()
        {
            // Opens a session for a vCenter GUID vc; the returned sessionId replaces the field.
            session = Value(Call("setContext", "<usageContext><vcGuid xmlns=\"" + Data + "\">vc</vcGuid></usageContext>"), "sessionId");
        }

        /// <summary>
        /// Sends a SOAP 1.2 request to the provider, with the session cookie once there is a session; returns the
        /// body's element: the operation's response or the fault. Null parameters send the operation's element as an empty-element tag.
        /// </summary>
        private XElement Call(string operation, string parameters = "")
        {
            HttpWebRequest request = Request("services/vasa2");
            request.Method = "POST";
            // SOAP 1.2 carries the action in the content type's action parameter, here urn: plus
            // the operation name.
            request.ContentType = "application/soap+xml; charset=utf-8; action=\"urn:" + operation + "\"";
            if (session != null)
            {
                request.Headers[HttpRequestHeader.Cookie] = Configuration.VASASessionIDCookieKey + "=" + session;
            }
            // Parameters are inserted as raw XML: for queryArrays, "" gives an empty open and
            // close tag pair and null gives a self-closing element.
            byte[] body = Encoding.UTF8.GetBytes("<s:Envelope xmlns:s=\"" + Soap + "\"><s:Body><" + operation + " xmlns=\"" + Vasa + (parameters == null ? "\"/>" : "\">" + parameters + "</" + operation + ">") + "</s:Body></s:Envelope>");
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            using (HttpWebResponse response = Response(request))
            {
                // Any Set-Cookie must be the session cookie, and the text after its first '='
                // becomes the session; for example, key=abc gives abc.
                string cookie = response.Headers[HttpResponseHeader.SetCookie];
                if (cookie != null)
                {
                    Assert.StartsWith(Configuration.VASASessionIDCookieKey + "=", cookie);
                    session = cookie.Split('=')[1];
                }
                // The body must hold exactly one element, either the operation's response or a
                // Fault.
                return XDocument.Load(response.GetResponseStream()).Root.Element(Soap + "Body").Elements().Single();
            }
        }

        private string Get(string path)
        {
            using (HttpWebResponse response = Response(Request(path)))
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// A request to the provider's address as GetVasaInfo gives it; the certificate the provider serves is kept.
        /// </summary>
        private HttpWebRequest Request(string path)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(new Uri(Configuration.VASAUrl), path));
            // With keep-alive off, every request opens a new TLS connection, so the callback runs
            // each time and served follows a certificate the listener changes.
            request.KeepAlive = false;
            request.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
            {
                // Accepting every certificate lets the test reach a provider whose certificate is
                // self-signed or was just replaced, while recording it.
                served = new X509Certificate2(certificate);
                return true;
            };
            return request;
        }

        private static HttpWebResponse Response(HttpWebRequest request)
        {
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response != null)
            {
                // Error statuses still yield the response so SOAP faults can be read; a
                // WebException without a response propagates.
                return (HttpWebResponse)e.Response;
            }
        }

        private static string FaultDetail(XElement fault)
        {
            Assert.Equal(Soap + "Fault", fault.Name);
            // The local name of the single element inside the fault's Detail, such as
            // InvalidSession.
            return fault.Element(Soap + "Detail").Elements().Single().Name.LocalName;
        }

        private static IEnumerable<string> Values(XElement element, string name)
        {
            // Matches on local name only, at any depth and in any namespace.
            return element.Descendants().Where(descendant => descendant.Name.LocalName == name).Select(descendant => descendant.Value);
        }

        private static string Value(XElement element, string name)
        {
            // First throws when nothing matches, which fails the test.
            return Values(element, name).First();
        }
    }
}
