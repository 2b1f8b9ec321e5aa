namespace MiveRel.ClusterService.Plugins.VASA.Requests
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="queryAssociatedLunsForPort", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
    public class queryAssociatedLunsForPortRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("portUniqueId", IsNullable=true)]
        public string[] portUniqueId;

        public queryAssociatedLunsForPortRequest()
        {
        }

        public queryAssociatedLunsForPortRequest(string[] portUniqueId)
        {
            this.portUniqueId = portUniqueId;
        }
    }
}
