namespace MiveRel.ClusterService.Plugins.VASA.Requests
{
    using MiveRel.ClusterService.Plugins.VASA.Types20;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="bindVirtualVolumeResponse", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
    public class bindVirtualVolumeResponse
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("return", IsNullable=true)]
        public BatchVirtualVolumeHandleResult[] @return;
        
        public bindVirtualVolumeResponse()
        {
        }
        
        public bindVirtualVolumeResponse(BatchVirtualVolumeHandleResult[] @return)
        {
            this.@return = @return;
        }
    }
}
