namespace MiveRel.ClusterService.Plugins.VASA.Types20 {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://data.vasa.vim.vmware.com/xsd")]
    public partial class BackingConfig {
        
        private string thinProvisionBackingIdentifierField;
        
        private string deduplicationBackingIdentifierField;
        
        private bool autoTieringEnabledField;
        
        private bool autoTieringEnabledFieldSpecified;

        private long deduplicationEfficiencyField;

        private bool deduplicationEfficiencyFieldSpecified;

        private long performanceOptimizationIntervalField;

        private bool performanceOptimizationIntervalFieldSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }


        public string thinProvisionBackingIdentifier {
            get {
                return this.thinProvisionBackingIdentifierField;
            }
            set {
                this.thinProvisionBackingIdentifierField = value;
            }
        }

        public string deduplicationBackingIdentifier {
            get {
                return this.deduplicationBackingIdentifierField;
            }
            set {
                this.deduplicationBackingIdentifierField = value;
            }
        }
        
        public bool autoTieringEnabled {
            get {
                return this.autoTieringEnabledField;
            }
            set {
                this.autoTieringEnabledField = value;
                this.autoTieringEnabledSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool autoTieringEnabledSpecified {
            get {
                return this.autoTieringEnabledFieldSpecified;
            }
            set {
                this.autoTieringEnabledFieldSpecified = value;
            }
        }

        public long deduplicationEfficiency {
            get {
                return this.deduplicationEfficiencyField;
            }
            set {
                this.deduplicationEfficiencyField = value;
                this.deduplicationEfficiencySpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool deduplicationEfficiencySpecified {
            get {
                return this.deduplicationEfficiencyFieldSpecified;
            }
            set {
                this.deduplicationEfficiencyFieldSpecified = value;
            }
        }
        
        public long performanceOptimizationInterval {
            get {
                return this.performanceOptimizationIntervalField;
            }
            set {
                this.performanceOptimizationIntervalField = value;
                this.performanceOptimizationIntervalSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool performanceOptimizationIntervalSpecified {
            get {
                return this.performanceOptimizationIntervalFieldSpecified;
            }
            set {
                this.performanceOptimizationIntervalFieldSpecified = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StorageArray))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StorageLun))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StoragePort))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StorageContainer))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StorageCapability))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StorageProcessor))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HostInitiatorInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProtocolEndpoint))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VirtualVolumeInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VirtualVolumeHandle))]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://data.vasa.vim.vmware.com/xsd")]
    public partial class BaseStorageEntity {
        
        private string uniqueIdentifierField;
        
        public BaseStorageEntity() {
        }
        
        public BaseStorageEntity(string uniqueIdentifier) {
            this.uniqueIdentifier = uniqueIdentifier;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string uniqueIdentifier {
            get {
                return this.uniqueIdentifierField;
            }
            set {
                this.uniqueIdentifierField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vvol.data.vasa.vim.vmware.com/xsd")]
    public partial class BatchReturnStatus {
        
        private object[] errorResultField;
        
        private string uniqueIdField;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("error", IsNullable=false)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public object[] errorResult {
            get {
                return this.errorResultField;
            }
            set {
                this.errorResultField = value;
            }
        }
        
        public string uniqueId {
            get {
                return this.uniqueIdField;
            }
            set {
                this.uniqueIdField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vvol.data.vasa.vim.vmware.com/xsd")]
    [System.Xml.Serialization.XmlInclude(typeof(StorageFault))]
    public partial class BatchVirtualVolumeHandleResult {
        
        private object faultField;
        
        private VirtualVolumeHandle vvolHandleField;
        
        private string vvolIdField;
        
        private VirtualVolumeInfo vvolInfoField;
        
        private long vvolLogicalSizeField;
        
        private bool vvolLogicalSizeFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public object fault {
            get {
                return this.faultField;
            }
            set {
                this.faultField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public VirtualVolumeHandle vvolHandle {
            get {
                return this.vvolHandleField;
            }
            set {
                this.vvolHandleField = value;
            }
        }
        
        public string vvolId {
            get {
                return this.vvolIdField;
            }
            set {
                this.vvolIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public VirtualVolumeInfo vvolInfo {
            get {
                return this.vvolInfoField;
            }
            set {
                this.vvolInfoField = value;
            }
        }
        
        public long vvolLogicalSize {
            get {
                return this.vvolLogicalSizeField;
            }
            set {
                this.vvolLogicalSizeField = value;
                this.vvolLogicalSizeFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vvolLogicalSizeSpecified {
            get {
                return this.vvolLogicalSizeFieldSpecified;
            }
            set {
                this.vvolLogicalSizeFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://profile.policy.data.vasa.vim.vmware.com/xsd")]
    public partial class CapabilityConstraints {
        
        private SubProfile[] subProfilesField;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }


        [System.Xml.Serialization.XmlElementAttribute("subProfiles")]
        public SubProfile[] subProfiles {
            get {
                return this.subProfilesField;
            }
            set {
                this.subProfilesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://capability.policy.data.vasa.vim.vmware.com/xsd")]
    public partial class CapabilityId {
        
        private string idField;
        
        private string namespaceField;

        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }


        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public string @namespace {
            get {
                return this.namespaceField;
            }
            set {
                this.namespaceField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://capability.policy.data.vasa.vim.vmware.com/xsd")]
    public partial class CapabilityInstance {
        
        private CapabilityId capabilityIdField;
        
        private ConstraintInstance[] constraintField;

        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }


        public CapabilityId capabilityId {
            get {
                return this.capabilityIdField;
            }
            set {
                this.capabilityIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("constraint")]
        public ConstraintInstance[] constraint {
            get {
                return this.constraintField;
            }
            set {
                this.constraintField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://capability.policy.data.vasa.vim.vmware.com/xsd")]
    [System.Xml.Serialization.XmlInclude(typeof(PropertyMetadata))]
    public partial class CapabilityMetadata {
        
        private bool allowMultipleConstraintsField;
        
        private bool allowMultipleConstraintsFieldSpecified;
        
        private CapabilityId capabilityIdField;
        
        private bool hintField;
        
        private bool hintFieldSpecified;
        
        private string keyIdField;
        
        private bool mandatoryField;
        
        private bool mandatoryFieldSpecified;
        
        private PropertyMetadata[] propertyMetadataField;
        
        private ExtendedElementDescription summaryField;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }


        public bool allowMultipleConstraints {
            get {
                return this.allowMultipleConstraintsField;
            }
            set {
                this.allowMultipleConstraintsField = value;
                this.allowMultipleConstraintsSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool allowMultipleConstraintsSpecified {
            get {
                return this.allowMultipleConstraintsFieldSpecified;
            }
            set {
                this.allowMultipleConstraintsFieldSpecified = value;
            }
        }
        
        public CapabilityId capabilityId {
            get {
                return this.capabilityIdField;
            }
            set {
                this.capabilityIdField = value;
            }
        }
        
        public bool hint {
            get {
                return this.hintField;
            }
            set {
                this.hintField = value;
                this.hintSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hintSpecified {
            get {
                return this.hintFieldSpecified;
            }
            set {
                this.hintFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string keyId {
            get {
                return this.keyIdField;
            }
            set {
                this.keyIdField = value;
            }
        }
        
        public bool mandatory {
            get {
                return this.mandatoryField;
            }
            set {
                this.mandatoryField = value;
                this.mandatoryFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mandatorySpecified {
            get {
                return this.mandatoryFieldSpecified;
            }
            set {
                this.mandatoryFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("propertyMetadata", Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://capability.policy.data.vasa.vim.vmware.com/xsd", Type=typeof(PropertyMetadata))]
        public PropertyMetadata[] propertyMetadata {
            get {
                return this.propertyMetadataField;
            }
            set {
                this.propertyMetadataField = value;
            }
        }
        
        public ExtendedElementDescription summary {
            get {
                return this.summaryField;
            }
            set {
                this.summaryField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://provider.capability.policy.data.vasa.vim.vmware.com/xsd")]
    public partial class CapabilityMetadataPerCategory {
        
        private CapabilityMetadata[] capabilityMetadataField;
        
        private string categoryField;

        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }


        [System.Xml.Serialization.XmlElementAttribute("capabilityMetadata")]
        public CapabilityMetadata[] capabilityMetadata {
            get {
                return this.capabilityMetadataField;
            }
            set {
                this.capabilityMetadataField = value;
            }
        }
        
        public string category {
            get {
                return this.categoryField;
            }
            set {
                this.categoryField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://provider.capability.policy.data.vasa.vim.vmware.com/xsd")]
    public partial class CapabilitySchema {
        
        private CapabilityMetadataPerCategory[] capabilityMetadataPerCategoryField;
        
        private NamespaceInfo namespaceInfoField;
        
        private string schemaIdField;
        
        private VendorInfo vendorInfoField;

        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }


        [System.Xml.Serialization.XmlElementAttribute("capabilityMetadataPerCategory")]
        public CapabilityMetadataPerCategory[] capabilityMetadataPerCategory {
            get {
                return this.capabilityMetadataPerCategoryField;
            }
            set {
                this.capabilityMetadataPerCategoryField = value;
            }
        }
        
        public NamespaceInfo namespaceInfo {
            get {
                return this.namespaceInfoField;
            }
            set {
                this.namespaceInfoField = value;
            }
        }
        
        public string schemaId {
            get {
                return this.schemaIdField;
            }
            set {
                this.schemaIdField = value;
            }
        }
        
        public VendorInfo vendorInfo {
            get {
                return this.vendorInfoField;
            }
            set {
                this.vendorInfoField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://compliance.policy.data.vasa.vim.vmware.com/xsd")]
    public partial class ComplianceResult {
        
        private System.DateTime checkTimeField;
        
        private string complianceStatusField;
        
        private string objectIdField;
        
        private OperationalStatus operationalStatusField;
        
        private string profileIdField;
        
        private bool profileMismatchField;
        
        private PolicyStatus[] violatedPolicyField;
        
        public System.DateTime checkTime {
            get {
                return this.checkTimeField;
            }
            set {
                this.checkTimeField = value;
            }
        }
        
        public string complianceStatus {
            get {
                return this.complianceStatusField;
            }
            set {
                this.complianceStatusField = value;
            }
        }
        
        public string objectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public OperationalStatus operationalStatus {
            get {
                return this.operationalStatusField;
            }
            set {
                this.operationalStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string profileId {
            get {
                return this.profileIdField;
            }
            set {
                this.profileIdField = value;
            }
        }
        
        public bool profileMismatch {
            get {
                return this.profileMismatchField;
            }
            set {
                this.profileMismatchField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("violatedPolicy")]
        public PolicyStatus[] violatedPolicy {
            get {
                return this.violatedPolicyField;
            }
            set {
                this.violatedPolicyField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://compliance.policy.data.vasa.vim.vmware.com/xsd")]
    public partial class ComplianceSubject {
        
        private long generationIdField;
        
        private bool generationIdFieldSpecified;
        
        private string[] objectIdField;
        
        private string profileIdField;
        
        public long generationId {
            get {
                return this.generationIdField;
            }
            set {
                this.generationIdField = value;
                this.generationIdSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool generationIdSpecified {
            get {
                return this.generationIdFieldSpecified;
            }
            set {
                this.generationIdFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("objectId")]
        public string[] objectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string profileId {
            get {
                return this.profileIdField;
            }
            set {
                this.profileIdField = value;
            }
        }
    }
    
    public partial class Configuration {
        public const string VASATypesNamespace = "http://data.vasa.vim.vmware.com/xsd";
        public const string VASA20Namespace = "http://com.vmware.vim.vasa/2.0/xsd";
        public const string VASA20FaultNamespace = "http://fault.vasa.vim.vmware.com/xsd";
        public const string VASA20DataNamespace = "http://data.vasa.vim.vmware.com/xsd";
        public const string VASA20VvolDataNamespace = "http://vvol.data.vasa.vim.vmware.com/xsd";
        public const string VASA20PolicyDataNamespace = "http://policy.data.vasa.vim.vmware.com/xsd";
        public const string VASA20CapabilityPolicyDataNamespace = "http://capability.policy.data.vasa.vim.vmware.com/xsd";
        public const string VASA20TypesCapabilityPolicyDataNamespace = "http://types.capability.policy.data.vasa.vim.vmware.com/xsd";
        public const string VASA20ProfilePolicyDataNamespace = "http://profile.policy.data.vasa.vim.vmware.com/xsd";
        public const string VASA20CompliancePolicyDataNamespace = "http://compliance.policy.data.vasa.vim.vmware.com/xsd";
        public const string VASA20ProviderCapabilityPolicyDataNamespace = "http://provider.capability.policy.data.vasa.vim.vmware.com/xsd";
    }
    
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidLogin))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StorageFault))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NotFound))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvalidSession1))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Exception", Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
    public partial class Exception {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fault.vasa.vim.vmware.com/xsd")]
    [System.Runtime.Serialization.DataContractAttribute(Name="InvalidLogin", Namespace="http://fault.vasa.vim.vmware.com/xsd")]
    public partial class InvalidLogin : Exception {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fault.vasa.vim.vmware.com/xsd")]
    [System.Runtime.Serialization.DataContractAttribute(Name="NotFound", Namespace="http://fault.vasa.vim.vmware.com/xsd")]
    public partial class NotFound : Exception {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fault.vasa.vim.vmware.com/xsd")]
    [System.Runtime.Serialization.DataContractAttribute(Name="StorageFault", Namespace="http://fault.vasa.vim.vmware.com/xsd")]
    public partial class StorageFault : Exception {
        
        private string faultMessageIdField;
        
        private NameValuePair[] parameterListField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMember(Name="faultMessageId", IsRequired=false)]
        public string faultMessageId {
            get {
                return this.faultMessageIdField;
            }
            set {
                this.faultMessageIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("parameterList", IsNullable=true)]
        [System.Runtime.Serialization.DataMember(Name="parameterList", IsRequired=false)]
        public NameValuePair[] parameterList {
            get {
                return this.parameterListField;
            }
            set {
                this.parameterListField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fault.vasa.vim.vmware.com/xsd")]
    [System.Runtime.Serialization.DataContractAttribute(Name="InvalidSession", Namespace="http://fault.vasa.vim.vmware.com/xsd")]
    [System.Runtime.Serialization.KnownType(typeof(InvalidSession))]
    public partial class InvalidSession1 : Exception {
        
        private Exception exception1Field;
        
        [System.Xml.Serialization.XmlElementAttribute("InvalidSession", IsNullable=false, Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Runtime.Serialization.DataMember(Name="InvalidSession", IsRequired=false)]
        public Exception Exception1 {
            get {
                return this.exception1Field;
            }
            set {
                this.exception1Field = value;
            }
        }

        public InvalidSession1() {
            this.exception1Field = new InvalidSession();
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fault.vasa.vim.vmware.com/xsd")]
    [System.Runtime.Serialization.DataContractAttribute(Name="InvalidSession", Namespace="http://fault.vasa.vim.vmware.com/xsd")]
    public partial class InvalidSession : Exception {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://compliance.policy.data.vasa.vim.vmware.com/xsd")]
    public partial class OperationalStatus {
        
        private bool healthyField;
        
        private bool healthyFieldSpecified;
        
        private System.Nullable<System.DateTime> operationETAField;
        
        private bool operationETAFieldSpecified;
        
        private long operationProgressField;
        
        private bool operationProgressFieldSpecified;
        
        private bool transitionalField;
        
        private bool transitionalFieldSpecified;
        
        public bool healthy {
            get {
                return this.healthyField;
            }
            set {
                this.healthyField = value;
                this.healthySpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool healthySpecified {
            get {
                return this.healthyFieldSpecified;
            }
            set {
                this.healthyFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> operationETA {
            get {
                return this.operationETAField;
            }
            set {
                this.operationETAField = value;
                this.operationETASpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool operationETASpecified {
            get {
                return this.operationETAFieldSpecified;
            }
            set {
                this.operationETAFieldSpecified = value;
            }
        }
        
        public long operationProgress {
            get {
                return this.operationProgressField;
            }
            set {
                this.operationProgressField = value;
                this.operationProgressSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool operationProgressSpecified {
            get {
                return this.operationProgressFieldSpecified;
            }
            set {
                this.operationProgressFieldSpecified = value;
            }
        }
        
        public bool transitional {
            get {
                return this.transitionalField;
            }
            set {
                this.transitionalField = value;
                this.transitionalSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool transitionalSpecified {
            get {
                return this.transitionalFieldSpecified;
            }
            set {
                this.transitionalFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://compliance.policy.data.vasa.vim.vmware.com/xsd")]
    public partial class PolicyStatus {
        
        private CapabilityInstance currentValueField;
        
        private CapabilityInstance expectedValueField;
        
        public CapabilityInstance currentValue {
            get {
                return this.currentValueField;
            }
            set {
                this.currentValueField = value;
            }
        }
        
        public CapabilityInstance expectedValue {
            get {
                return this.expectedValueField;
            }
            set {
                this.expectedValueField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vvol.data.vasa.vim.vmware.com/xsd")]
    public partial class QueryConstraint {
        
        private string keyField;
        
        private string valueField;
        
        public string key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://types.capability.policy.data.vasa.vim.vmware.com/xsd")]
    public partial class Range {
        
        private object maxField;
        
        private object minField;
        
        public object max {
            get {
                return this.maxField;
            }
            set {
                this.maxField = value;
            }
        }
        
        public object min {
            get {
                return this.minField;
            }
            set {
                this.minField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vvol.data.vasa.vim.vmware.com/xsd")]
    public partial class SpaceStats {
        
        private long committedField;
        
        private long logicalField;
        
        private string objectIdField;
        
        private long unsharedField;
        
        private bool unsharedValidField;
        
        public long committed {
            get {
                return this.committedField;
            }
            set {
                this.committedField = value;
            }
        }
        
        public long logical {
            get {
                return this.logicalField;
            }
            set {
                this.logicalField = value;
            }
        }
        
        public string objectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        public long unshared {
            get {
                return this.unsharedField;
            }
            set {
                this.unsharedField = value;
            }
        }
        
        public bool unsharedValid {
            get {
                return this.unsharedValidField;
            }
            set {
                this.unsharedValidField = value;
            }
        }
    }
}
