namespace MiveRel.ClusterService.Plugins.VASA.Requests
{
    using MiveRel.ClusterService.Plugins.VASA.Types20;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="setPEContext", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
    public class setPEContextRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://vvol.data.vasa.vim.vmware.com/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("listOfHostPE", IsNullable=true)]
        public ProtocolEndpoint[] listOfHostPE;
        
        public setPEContextRequest()
        {
        }
        
        public setPEContextRequest(ProtocolEndpoint[] listOfHostPE)
        {
            this.listOfHostPE = listOfHostPE;
        }
    }
}
