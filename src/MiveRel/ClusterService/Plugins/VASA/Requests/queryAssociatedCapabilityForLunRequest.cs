namespace MiveRel.ClusterService.Plugins.VASA.Requests
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="queryAssociatedCapabilityForLun", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
    public class queryAssociatedCapabilityForLunRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("lunUniqueId", IsNullable=true)]
        public string[] lunUniqueId;

        public queryAssociatedCapabilityForLunRequest()
        {
        }

        public queryAssociatedCapabilityForLunRequest(string[] lunUniqueId)
        {
            this.lunUniqueId = lunUniqueId;
        }
    }
}
