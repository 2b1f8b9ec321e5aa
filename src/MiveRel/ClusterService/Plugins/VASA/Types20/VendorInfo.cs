namespace MiveRel.ClusterService.Plugins.VASA.Types20 {
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://provider.capability.policy.data.vasa.vim.vmware.com/xsd")]
    public class VendorInfo {
        
        private ExtendedElementDescription infoField;
        
        private string vendorUuidField;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        public ExtendedElementDescription info {
            get {
                return this.infoField;
            }
            set {
                this.infoField = value;
            }
        }
        
        public string vendorUuid {
            get {
                return this.vendorUuidField;
            }
            set {
                this.vendorUuidField = value;
            }
        }
    }
}
