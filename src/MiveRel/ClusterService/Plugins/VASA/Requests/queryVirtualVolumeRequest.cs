using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;
using MiveRel.ClusterService.Plugins.VASA.Types20;

namespace MiveRel.ClusterService.Plugins.VASA.Requests
{
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "queryVirtualVolume", WrapperNamespace = "http://com.vmware.vim.vasa/2.0/xsd", IsWrapped = true)]
    public class queryVirtualVolumeRequest
    {
        [MessageBodyMember(Namespace = "http://vvol.data.vasa.vim.vmware.com/xsd")]
        [XmlElement("searchConstraint", IsNullable = true)]
        public QueryConstraint[] searchConstraint;

        public queryVirtualVolumeRequest()
        {
        }

        public queryVirtualVolumeRequest(QueryConstraint[] searchConstraint)
        {
            this.searchConstraint = searchConstraint;
        }
    }
}
