namespace MiveRel.ClusterService.Plugins.VASA.Requests
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="queryStorageCapabilities", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
    public class queryStorageCapabilitiesRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("capabilityUniqueId", IsNullable=true)]
        public string[] capabilityUniqueId;

        public queryStorageCapabilitiesRequest()
        {
        }

        public queryStorageCapabilitiesRequest(string[] capabilityUniqueId)
        {
            this.capabilityUniqueId = capabilityUniqueId;
        }
    }
}
