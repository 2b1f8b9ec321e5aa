/*
 * Serves fixed resource files over WCF: the service description, the version document and four
 * English message catalogs. Each is read from a resources folder beside the executing assembly.
 * With per-call instancing a new service object handles each request, and the only state is the
 * static folder path, computed once.
 */
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Text;
using MiveRel.ClusterService.Plugins.VASA.Types20;

namespace MiveRel.ClusterService.Plugins.VASA {
    [ServiceBehaviorAttribute(InstanceContextMode= InstanceContextMode.PerCall)]
    class StaticHTTPService : IStaticHTTPService
    {
        /// <summary>
        /// Evaluated once, when the class is first used. Files are resolved against this path and
        /// read again on every call, so edits to the resource files are served without a restart.
        /// </summary>
        private static string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        
        public Stream MetaData() {
            string result = File.ReadAllText(Path.Combine(path, "resources", "vasaService.wsdl"));
            // The whole file is read as text and re-encoded as UTF-8 into a new stream for each
            // request. A missing file makes File.ReadAllText throw.
            return new MemoryStream(Encoding.UTF8.GetBytes(result));
        }
        public Stream vasa_version_xml() {
            string result = File.ReadAllText(Path.Combine(path, "resources", "version.xml"));
            return new MemoryStream(Encoding.UTF8.GetBytes(result));
        }
        /// <summary>
        /// Returns the same content as vasa_version_xml.
        /// </summary>
        public Stream vasa() {
            return vasa_version_xml();
        }

        public Stream faultMessageCatalog()
        {
            string result = File.ReadAllText(Path.Combine(path, "resources", "locale", "en", "fault.vmsg"));
            return new MemoryStream(Encoding.UTF8.GetBytes(result));
        }
        public Stream eventMessageCatalog()
        {
            string result = File.ReadAllText(Path.Combine(path, "resources", "locale", "en", "event.vmsg"));
            return new MemoryStream(Encoding.UTF8.GetBytes(result));
        }
        public Stream alarmMessageCatalog()
        {
            string result = File.ReadAllText(Path.Combine(path, "resources", "locale", "en", "alarm.vmsg"));
            return new MemoryStream(Encoding.UTF8.GetBytes(result));
        }
        public Stream policyMessageCatalog()
        {
            string result = File.ReadAllText(Path.Combine(path, "resources", "locale", "en", "policy.vmsg"));
            return new MemoryStream(Encoding.UTF8.GetBytes(result));
        }
    }
}
