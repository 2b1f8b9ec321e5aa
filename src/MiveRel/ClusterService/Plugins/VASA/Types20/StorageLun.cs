namespace MiveRel.ClusterService.Plugins.VASA.Types20 {
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://data.vasa.vim.vmware.com/xsd")]
    public class StorageLun : BaseStorageEntity {
        
        private string[] alternateIdentifierField;
        
        private BackingConfig backingConfigField;
        
        private long capacityInMBField;
        
        private bool capacityInMBFieldSpecified;
        
        private string displayNameField;
        
        private bool drsManagementPermittedField;
        
        private bool drsManagementPermittedFieldSpecified;
        
        private string esxLunIdentifierField;
        
        private bool thinProvisionedField;
        
        private bool thinProvisionedFieldSpecified;
        
        private string thinProvisioningStatusField;
        
        private long usedSpaceInMBField;
        
        private bool usedSpaceInMBFieldSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("alternateIdentifier", IsNullable=true)]
        public string[] alternateIdentifier {
            get {
                return this.alternateIdentifierField;
            }
            set {
                this.alternateIdentifierField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public BackingConfig backingConfig {
            get {
                return this.backingConfigField;
            }
            set {
                this.backingConfigField = value;
            }
        }
        
        public long capacityInMB {
            get {
                return this.capacityInMBField;
            }
            set {
                this.capacityInMBField = value;
                this.capacityInMBSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool capacityInMBSpecified {
            get {
                return this.capacityInMBFieldSpecified;
            }
            set {
                this.capacityInMBFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string displayName {
            get {
                return this.displayNameField;
            }
            set {
                this.displayNameField = value;
            }
        }
        
        public bool drsManagementPermitted {
            get {
                return this.drsManagementPermittedField;
            }
            set {
                this.drsManagementPermittedField = value;
                this.drsManagementPermittedSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool drsManagementPermittedSpecified {
            get {
                return this.drsManagementPermittedFieldSpecified;
            }
            set {
                this.drsManagementPermittedFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string esxLunIdentifier {
            get {
                return this.esxLunIdentifierField;
            }
            set {
                this.esxLunIdentifierField = value;
            }
        }
        
        public bool thinProvisioned {
            get {
                return this.thinProvisionedField;
            }
            set {
                this.thinProvisionedField = value;
                this.thinProvisionedSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool thinProvisionedSpecified {
            get {
                return this.thinProvisionedFieldSpecified;
            }
            set {
                this.thinProvisionedFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string thinProvisioningStatus {
            get {
                return this.thinProvisioningStatusField;
            }
            set {
                this.thinProvisioningStatusField = value;
            }
        }
        
        public long usedSpaceInMB {
            get {
                return this.usedSpaceInMBField;
            }
            set {
                this.usedSpaceInMBField = value;
                this.usedSpaceInMBSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool usedSpaceInMBSpecified {
            get {
                return this.usedSpaceInMBFieldSpecified;
            }
            set {
                this.usedSpaceInMBFieldSpecified = value;
            }
        }
    }
}
