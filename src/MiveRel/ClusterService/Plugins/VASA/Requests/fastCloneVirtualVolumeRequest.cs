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
    [MessageContractAttribute(WrapperName = "fastCloneVirtualVolume", WrapperNamespace = "http://com.vmware.vim.vasa/2.0/xsd", IsWrapped = true)]
    public class fastCloneVirtualVolumeRequest
    {
        [MessageBodyMember(Namespace = "http://com.vmware.vim.vasa/2.0/xsd")]
        [XmlElement("vvolId")]
        public string vvolId;

        [MessageBodyMember(Namespace = "http://com.vmware.vim.vasa/2.0/xsd")]
        [XmlElement("newProfile")]
        public StorageProfile newProfile;

        [MessageBodyMember(Namespace = "http://com.vmware.vim.vasa/2.0/xsd")]
        [XmlElement("metadata")]
        public NameValuePair[] metadata;

        [MessageBodyMember(Namespace = "http://com.vmware.vim.vasa/2.0/xsd")]
        [XmlElement("containerCookie", IsNullable = true)]
        public string containerCookie;

        public fastCloneVirtualVolumeRequest()
        {
        }

        public fastCloneVirtualVolumeRequest(string vvolId, StorageProfile newProfile, NameValuePair[] metadata, string containerCookie)
        {
            this.vvolId = vvolId;
            this.newProfile = newProfile;
            this.metadata = metadata;
            this.containerCookie = containerCookie;
        }
    }
}
