namespace MiveRel.ClusterService.Plugins.VASA.Types20 {
    using System.Xml.Serialization;

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://profile.policy.data.vasa.vim.vmware.com/xsd")]
    [XmlInclude(typeof(DefaultProfile))]
    public class StorageProfile {
        
        private CapabilityConstraints constraintsField;
        
        private string createdByField;
        
        private System.DateTime creationTimeField;
        
        private string descriptionField;
        
        private long generationIdField;
        
        private string lastUpdatedByField;
        
        private System.Nullable<System.DateTime> lastUpdatedTimeField;
        
        private bool lastUpdatedTimeFieldSpecified;
        
        private string nameField;
        
        private string profileIdField;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("constraints", IsNullable=true)]
        public CapabilityConstraints constraints {
            get {
                return this.constraintsField;
            }
            set {
                this.constraintsField = value;
            }
        }
        
        public string createdBy {
            get {
                return this.createdByField;
            }
            set {
                this.createdByField = value;
            }
        }
        
        public System.DateTime creationTime {
            get {
                return this.creationTimeField;
            }
            set {
                this.creationTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public long generationId {
            get {
                return this.generationIdField;
            }
            set {
                this.generationIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string lastUpdatedBy {
            get {
                return this.lastUpdatedByField;
            }
            set {
                this.lastUpdatedByField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> lastUpdatedTime {
            get {
                return this.lastUpdatedTimeField;
            }
            set {
                this.lastUpdatedTimeField = value;
                this.lastUpdatedTimeSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool lastUpdatedTimeSpecified {
            get {
                return this.lastUpdatedTimeFieldSpecified;
            }
            set {
                this.lastUpdatedTimeFieldSpecified = value;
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
        
        public string profileId {
            get {
                return this.profileIdField;
            }
            set {
                this.profileIdField = value;
            }
        }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://profile.policy.data.vasa.vim.vmware.com/xsd")]
    [XmlInclude(typeof(SubProfileWithCandidates))]
    public class SubProfile {
        
        private CapabilityInstance[] capabilityField;
        
        private string nameField;
        
        [System.Xml.Serialization.XmlElementAttribute("capability")]
        public CapabilityInstance[] capability {
            get {
                return this.capabilityField;
            }
            set {
                this.capabilityField = value;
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
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://profile.policy.data.vasa.vim.vmware.com/xsd")]
    public class SubProfileWithCandidates : SubProfile {
        
        private string[] candidateCapabilityProfilesField;
        
        private bool forceProvisionField;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("candidateCapabilityProfiles")]
        public string[] candidateCapabilityProfiles {
            get {
                return this.candidateCapabilityProfilesField;
            }
            set {
                this.candidateCapabilityProfilesField = value;
            }
        }
        
        public bool forceProvision {
            get {
                return this.forceProvisionField;
            }
            set {
                this.forceProvisionField = value;
            }
        }
    }
}
