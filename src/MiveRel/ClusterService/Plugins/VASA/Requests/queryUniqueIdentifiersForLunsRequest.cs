namespace MiveRel.ClusterService.Plugins.VASA.Requests
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="queryUniqueIdentifiersForLuns", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
    public class queryUniqueIdentifiersForLunsRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("arrayUniqueId", IsNullable=true)]
        public string[] arrayUniqueId;

        public queryUniqueIdentifiersForLunsRequest()
        {
        }

        public queryUniqueIdentifiersForLunsRequest(string[] arrayUniqueId)
        {
            this.arrayUniqueId = arrayUniqueId;
        }
    }
}
