namespace MiveRel.ClusterService.Plugins.VASA.Requests
{
    using MiveRel.ClusterService.Plugins.VASA.Types20;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="updateVirtualVolumeMetaData", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
    public class updateVirtualVolumeMetaDataRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("vvolId", IsNullable=true)]
        public string vvolId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("keyValuePair", IsNullable=true)]
        public NameValuePair[] keyValuePair;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("containerCookie")]
        public string containerCookie;
        
        public updateVirtualVolumeMetaDataRequest()
        {
        }
        
        public updateVirtualVolumeMetaDataRequest(string vvolId, NameValuePair[] keyValuePair, string containerCookie)
        {
            this.vvolId = vvolId;
            this.keyValuePair = keyValuePair;
            this.containerCookie = containerCookie;
        }
    }
}
