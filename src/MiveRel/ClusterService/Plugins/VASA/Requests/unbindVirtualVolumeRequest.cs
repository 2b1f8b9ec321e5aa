namespace MiveRel.ClusterService.Plugins.VASA.Requests
{
    using MiveRel.ClusterService.Plugins.VASA.Types20;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="unbindVirtualVolume", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
    public class unbindVirtualVolumeRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("vvolHandle", IsNullable=false)]
        public VirtualVolumeHandle[] vvolHandle;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("unbindContext", IsNullable=false)]
        public string unbindContext;
        
        public unbindVirtualVolumeRequest()
        {
        }
        
        public unbindVirtualVolumeRequest(VirtualVolumeHandle[] vvolHandle, string unbindContext)
        {
            this.vvolHandle = vvolHandle;
            this.unbindContext = unbindContext;
        }
    }
}
