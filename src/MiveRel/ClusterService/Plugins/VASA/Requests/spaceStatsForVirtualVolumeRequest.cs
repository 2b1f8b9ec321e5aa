namespace MiveRel.ClusterService.Plugins.VASA.Requests
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="spaceStatsForVirtualVolume", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
    public class spaceStatsForVirtualVolumeRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("vvolId", IsNullable=true)]
        public string[] vvolId;

        public spaceStatsForVirtualVolumeRequest()
        {
        }

        public spaceStatsForVirtualVolumeRequest(string[] vvolId)
        {
            this.vvolId = vvolId;
        }
    }
}
