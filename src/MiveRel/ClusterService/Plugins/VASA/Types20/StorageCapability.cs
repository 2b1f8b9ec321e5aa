namespace MiveRel.ClusterService.Plugins.VASA.Types20 {
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://data.vasa.vim.vmware.com/xsd")]
    public class StorageCapability : BaseStorageEntity {
        
        private string capabilityDetailField;
        
        private string capabilityNameField;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string capabilityDetail {
            get {
                return this.capabilityDetailField;
            }
            set {
                this.capabilityDetailField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string capabilityName {
            get {
                return this.capabilityNameField;
            }
            set {
                this.capabilityNameField = value;
            }
        }
    }
}
