namespace MiveRel.ClusterService.Plugins.VASA.Requests
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getTaskUpdate", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
    public class getTaskUpdateRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("taskId", IsNullable=true)]
        public string taskId;

        public getTaskUpdateRequest()
        {
        }

        public getTaskUpdateRequest(string taskId)
        {
            this.taskId = taskId;
        }
    }
}
