namespace MiveRel.ClusterService.Plugins.VASA.Types20 {
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://data.vasa.vim.vmware.com/xsd")]
    public class StorageContainer : BaseStorageEntity {
        
        private long maxVvolSizeMBField;
        
        private bool maxVvolSizeMBFieldSpecified;
        
        private string nameField;
        
        private string protocolEndPointTypeField;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        public long maxVvolSizeMB {
            get {
                return this.maxVvolSizeMBField;
            }
            set {
                this.maxVvolSizeMBField = value;
                this.maxVvolSizeMBSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maxVvolSizeMBSpecified {
            get {
                return this.maxVvolSizeMBFieldSpecified;
            }
            set {
                this.maxVvolSizeMBFieldSpecified = value;
            }
        }
        
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string protocolEndPointType {
            get {
                return this.protocolEndPointTypeField;
            }
            set {
                this.protocolEndPointTypeField = value;
            }
        }
    }
}
