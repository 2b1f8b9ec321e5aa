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
    [MessageContractAttribute(WrapperName = "prepareToSnapshotVirtualVolume", WrapperNamespace = "http://com.vmware.vim.vasa/2.0/xsd", IsWrapped = true)]
    public class prepareToSnapshotVirtualVolumeRequest
    {
        [MessageBodyMember(Namespace = "http://com.vmware.vim.vasa/2.0/xsd")]
        [XmlElement("vvolId")]
        public string vvolId;

        [MessageBodyMember(Namespace = "http://com.vmware.vim.vasa/2.0/xsd")]
        [XmlElement("storageProfile", IsNullable = true)]
        public StorageProfile storageProfile;

        [MessageBodyMember(Namespace = "http://com.vmware.vim.vasa/2.0/xsd")]
        [XmlElement("containerCookie", IsNullable = true)]
        public string containerCookie;

        [MessageBodyMember(Namespace = "http://com.vmware.vim.vasa/2.0/xsd")]
        [XmlElement("snapType")]
        public string snapType;

        public prepareToSnapshotVirtualVolumeRequest()
        {
        }

        public prepareToSnapshotVirtualVolumeRequest(string vvolId, StorageProfile storageProfile, string containerCookie, string snapType)
        {
            this.vvolId = vvolId;
            this.storageProfile = storageProfile;
            this.containerCookie = containerCookie;
            this.snapType = snapType;
        }
    }
}
