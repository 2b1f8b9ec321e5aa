namespace MiveRel.ClusterService.Plugins.VASA.Requests
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="refreshCACertificatesAndCRLs", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
    public class refreshCACertificatesAndCRLsRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("caRootCert", IsNullable=true)]
        public string[] caRootCert;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("caCRL", IsNullable=true)]
        public string[] caCRL;

        public refreshCACertificatesAndCRLsRequest()
        {
        }

        public refreshCACertificatesAndCRLsRequest(string[] caRootCert, string[] caCRL = null)
        {
            this.caRootCert = caRootCert;
            this.caCRL = caCRL;
        }
    }
}
