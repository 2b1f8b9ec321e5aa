namespace MiveRel.ClusterService.Plugins.VASA.Requests
{
    using MiveRel.ClusterService.Plugins.VASA.Types20;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="queryAssociatedLunsForPortResponse", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
    public class queryAssociatedLunsForPortResponse
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("return", IsNullable=true)]
        public VasaAssociationObject[] @return;
        
        public queryAssociatedLunsForPortResponse()
        {
        }
        
        public queryAssociatedLunsForPortResponse(VasaAssociationObject[] @return)
        {
            this.@return = @return;
        }
    }
}
