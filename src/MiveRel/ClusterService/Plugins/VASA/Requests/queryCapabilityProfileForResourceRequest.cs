namespace MiveRel.ClusterService.Plugins.VASA.Requests
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="queryCapabilityProfileForResource", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
    public class queryCapabilityProfileForResourceRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("resourceID", IsNullable=true)]
        public string[] resourceID;

        public queryCapabilityProfileForResourceRequest()
        {
        }

        public queryCapabilityProfileForResourceRequest(string[] resourceID)
        {
            this.resourceID = resourceID;
        }
    }
}
