namespace MiveRel.ClusterService.Plugins.VASA.Requests
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="queryCapabilityProfile", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
    public class queryCapabilityProfileRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("profileId", IsNullable=true)]
        public string[] profileId;

        public queryCapabilityProfileRequest()
        {
        }

        public queryCapabilityProfileRequest(string[] profileId)
        {
            this.profileId = profileId;
        }
    }
}
