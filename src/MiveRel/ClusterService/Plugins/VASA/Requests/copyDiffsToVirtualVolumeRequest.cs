using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;
using MiveRel.ClusterService.Plugins.VASA.Types20;

namespace MiveRel.ClusterService.Plugins.VASA.Requests
{
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "copyDiffsToVirtualVolume", WrapperNamespace = "http://com.vmware.vim.vasa/2.0/xsd", IsWrapped = true)]
    public class copyDiffsToVirtualVolumeRequest
    {
        [MessageBodyMember(Namespace = "http://com.vmware.vim.vasa/2.0/xsd")]
        [XmlElement("srcVVolId")]
        public string srcVVolId;

        [MessageBodyMember(Namespace = "http://com.vmware.vim.vasa/2.0/xsd")]
        [XmlElement("srcBaseVVolId")]
        public string srcBaseVVolId;

        [MessageBodyMember(Namespace = "http://com.vmware.vim.vasa/2.0/xsd")]
        [XmlElement("dstVVolId")]
        public string dstVVolId;

        [MessageBodyMember(Namespace = "http://com.vmware.vim.vasa/2.0/xsd")]
        [XmlElement("containerCookie", IsNullable = true)]
        public string containerCookie;

        public copyDiffsToVirtualVolumeRequest()
        {
        }

        public copyDiffsToVirtualVolumeRequest(string srcVVolId, string srcBaseVVolId, string dstVVolId, string containerCookie)
        {
            this.srcVVolId = srcVVolId;
            this.srcBaseVVolId = srcBaseVVolId;
            this.dstVVolId = dstVVolId;
            this.containerCookie = containerCookie;
        }
    }
}
