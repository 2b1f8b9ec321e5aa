using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;

namespace MiveRel.ClusterService.Plugins.VASA.Requests
{
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "resizeVirtualVolume", WrapperNamespace = "http://com.vmware.vim.vasa/2.0/xsd", IsWrapped = true)]
    public class resizeVirtualVolumeRequest
    {
        [MessageBodyMember(Namespace = "http://com.vmware.vim.vasa/2.0/xsd")]
        [XmlElement("vvolId")]
        public string vvolId;

        [MessageBodyMember(Namespace = "http://com.vmware.vim.vasa/2.0/xsd")]
        [XmlElement("sizeInMB")]
        public long sizeInMB;

        [MessageBodyMember(Namespace = "http://com.vmware.vim.vasa/2.0/xsd")]
        [XmlElement("containerCookie", IsNullable = true)]
        public string containerCookie;

        public resizeVirtualVolumeRequest()
        {
        }

        public resizeVirtualVolumeRequest(string vvolId, long sizeInMB, string containerCookie)
        {
            this.vvolId = vvolId;
            this.sizeInMB = sizeInMB;
            this.containerCookie = containerCookie;
        }
    }
}
