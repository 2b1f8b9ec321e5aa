using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;

namespace MiveRel.ClusterService.Plugins.VASA.Responses
{
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "queryStorageContainerForArrayResponse", WrapperNamespace = "http://com.vmware.vim.vasa/2.0/xsd", IsWrapped = true)]
    public class queryStorageContainerForArrayResponse
    {
        [System.Xml.Serialization.XmlElementAttribute("return", IsNullable = true)]
        [MessageBodyMember(Namespace = "http://com.vmware.vim.vasa/2.0/xsd")]
        public string[] @return;

        public queryStorageContainerForArrayResponse()
        {
        }

        public queryStorageContainerForArrayResponse(string[] @return)
        {
            this.@return = @return;
        }
    }
}
