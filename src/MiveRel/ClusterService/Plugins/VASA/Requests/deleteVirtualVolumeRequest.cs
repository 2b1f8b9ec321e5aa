using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;
namespace MiveRel.ClusterService.Plugins.VASA.Requests
{
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "deleteVirtualVolume", WrapperNamespace = "http://com.vmware.vim.vasa/2.0/xsd", IsWrapped = true)]
    public class deleteVirtualVolumeRequest
    {
        [MessageBodyMember(Namespace = "http://com.vmware.vim.vasa/2.0/xsd")]
        [XmlElement("vvolId", IsNullable = true)]
        public string vvolId;

        [MessageBodyMember(Namespace = "http://com.vmware.vim.vasa/2.0/xsd")]
        [XmlElement("containerCookie")]
        public string containerCookie;

        public deleteVirtualVolumeRequest()
        {
        }

        public deleteVirtualVolumeRequest(string vvolId, string containerCookie)
        {
            this.vvolId = vvolId;
            this.containerCookie = containerCookie;
        }
    }
}
