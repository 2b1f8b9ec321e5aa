using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;

namespace MiveRel.ClusterService.Plugins.VASA.Responses
{
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="queryVirtualVolumeResponse", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
    public class queryVirtualVolumeResponse {
        
        [System.Xml.Serialization.XmlElementAttribute("return", IsNullable=true)]
        [MessageBodyMember(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        public string[] @return;

        public queryVirtualVolumeResponse() {
        }
        
        public queryVirtualVolumeResponse(string[] @return) {
            this.@return = @return;
        }
    }
}
