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
    [MessageContractAttribute(WrapperName = "queryComplianceResult", WrapperNamespace = "http://com.vmware.vim.vasa/2.0/xsd", IsWrapped = true)]
    public class queryComplianceResultRequest
    {
        [MessageBodyMember(Namespace = "http://com.vmware.vim.vasa/2.0/xsd")]
        [XmlElement("compliance", IsNullable = true)]
        public ComplianceSubject[] compliance;

        public queryComplianceResultRequest()
        {
        }

        public queryComplianceResultRequest(ComplianceSubject[] compliance)
        {
            this.compliance = compliance;
        }
    }
}
