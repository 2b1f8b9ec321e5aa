namespace MiveRel.ClusterService.Plugins.VASA.Types20 {
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://data.vasa.vim.vmware.com/xsd")]
    public class StoragePort : BaseStorageEntity {
        
        private string[] alternateNameField;
        
        private string iscsiIdentifierField;
        
        private string nodeWwnField;
        
        private string portTypeField;
        
        private string portWwnField;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("alternateName", IsNullable=true)]
        public string[] alternateName {
            get {
                return this.alternateNameField;
            }
            set {
                this.alternateNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string iscsiIdentifier {
            get {
                return this.iscsiIdentifierField;
            }
            set {
                this.iscsiIdentifierField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string nodeWwn {
            get {
                return this.nodeWwnField;
            }
            set {
                this.nodeWwnField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string portType {
            get {
                return this.portTypeField;
            }
            set {
                this.portTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string portWwn {
            get {
                return this.portWwnField;
            }
            set {
                this.portWwnField = value;
            }
        }
    }
}
