namespace MiveRel.ClusterService.Plugins.VASA.Requests
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="registerCACertificatesAndCRLs", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
    public class registerCACertificatesAndCRLsRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("providerUserName", IsNullable=true)]
        public string providerUserName;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("providerPassword", IsNullable=true)]
        public string providerPassword;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("caRootCert", IsNullable=true)]
        public string[] caRootCert;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("caCRL", IsNullable=true)]
        public string[] caCRL;

        public registerCACertificatesAndCRLsRequest()
        {
        }

        public registerCACertificatesAndCRLsRequest(string providerUserName, string providerPassword, string[] caRootCert, string[] caCRL = null)
        {
            this.providerUserName = providerUserName;
            this.providerPassword = providerPassword;
            this.caRootCert = caRootCert;
            this.caCRL = caCRL;
        }
    }
}
