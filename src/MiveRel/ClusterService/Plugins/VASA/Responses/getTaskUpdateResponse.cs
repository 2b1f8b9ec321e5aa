using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;
using MiveRel.ClusterService.Plugins.VASA.Types20;

namespace MiveRel.ClusterService.Plugins.VASA.Responses
{
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "getTaskUpdateResponse", WrapperNamespace = "http://com.vmware.vim.vasa/2.0/xsd", IsWrapped = true)]
    public class getTaskUpdateResponse
    {
        [System.Xml.Serialization.XmlElementAttribute("return", IsNullable = true)]
        [MessageBodyMember(Namespace = "http://com.vmware.vim.vasa/2.0/xsd")]
        public TaskInfo @return;

        public getTaskUpdateResponse()
        {
        }

        public getTaskUpdateResponse(TaskInfo @return)
        {
            this.@return = @return;
        }
    }
}
