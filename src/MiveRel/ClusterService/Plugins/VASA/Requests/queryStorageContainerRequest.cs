namespace MiveRel.ClusterService.Plugins.VASA.Requests
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="queryStorageContainer", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
    public class queryStorageContainerRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("containerId", IsNullable=true)]
        public string[] containerId;

        public queryStorageContainerRequest()
        {
        }

        public queryStorageContainerRequest(string[] containerId)
        {
            this.containerId = containerId;
        }
    }
}
