namespace MiveRel.ClusterService.Plugins.VASA.Requests
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="spaceStatsForStorageContainer", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
    public class spaceStatsForStorageContainerRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("containerId", IsNullable=true)]
        public string containerId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("capabilityProfileId", IsNullable=true)]
        public string[] capabilityProfileId;

        public spaceStatsForStorageContainerRequest()
        {
        }

        public spaceStatsForStorageContainerRequest(string containerId, string[] capabilityProfileId)
        {
            this.containerId = containerId;
            this.capabilityProfileId = capabilityProfileId;
        }
    }
}
