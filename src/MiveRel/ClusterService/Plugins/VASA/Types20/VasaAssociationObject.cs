namespace MiveRel.ClusterService.Plugins.VASA.Types20 {
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://data.vasa.vim.vmware.com/xsd")]
    public class VasaAssociationObject {
        
        private BaseStorageEntity[] associatedIdField;
        
        private BaseStorageEntity[] entityIdField;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("associatedId", IsNullable=true)]
        public BaseStorageEntity[] associatedId {
            get {
                return this.associatedIdField;
            }
            set {
                this.associatedIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("entityId", IsNullable=true)]
        public BaseStorageEntity[] entityId {
            get {
                return this.entityIdField;
            }
            set {
                this.entityIdField = value;
            }
        }
    }
}
