using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace MiveRel.ClusterService.Plugins.VASA.Types20 {
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vvol.data.vasa.vim.vmware.com/xsd")]
    public partial class TaskInfo {
        
        private string arrayIdField;
        
        private bool cancelableField;
        
        private bool cancelledField;
        
        private object errorField = "0";
        
        private System.Nullable<System.DateTime> estimatedTimeToCompleteField;
        
        private bool estimatedTimeToCompleteFieldSpecified;
        
        private string nameField;
        
        private int progressField;
        
        private bool progressUpdateAvailableField;
        
        private object resultField;
        
        private System.DateTime startTimeField;
        
        private string taskIdField;
        
        private string taskStateField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string arrayId {
            get {
                return this.arrayIdField;
            }
            set {
                this.arrayIdField = value;
            }
        }
        
        /// <remarks/>
        public bool cancelable {
            get {
                return this.cancelableField;
            }
            set {
                this.cancelableField = value;
            }
        }
        
        /// <remarks/>
        public bool cancelled {
            get {
                return this.cancelledField;
            }
            set {
                this.cancelledField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public object error {
            get {
                return this.errorField;
            }
            set {
                this.errorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> estimatedTimeToComplete {
            get {
                return this.estimatedTimeToCompleteField;
            }
            set {
                this.estimatedTimeToCompleteField = value;
                this.estimatedTimeToCompleteSpecified = true;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool estimatedTimeToCompleteSpecified {
            get {
                return this.estimatedTimeToCompleteFieldSpecified;
            }
            set {
                this.estimatedTimeToCompleteFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public int progress {
            get {
                return this.progressField;
            }
            set {
                this.progressField = value;
            }
        }
        
        /// <remarks/>
        public bool progressUpdateAvailable {
            get {
                return this.progressUpdateAvailableField;
            }
            set {
                this.progressUpdateAvailableField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public object result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime startTime {
            get {
                return this.startTimeField;
            }
            set {
                this.startTimeField = value;
            }
        }
        
        /// <remarks/>
        public string taskId {
            get {
                return this.taskIdField;
            }
            set {
                this.taskIdField = value;
            }
        }
        
        /// <remarks/>
        public string taskState {
            get {
                return this.taskStateField;
            }
            set {
                this.taskStateField = value;
            }
        }

        // Provider-specific additions
        private string plannedVvolIdField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string plannedVvolId {
            get {
                return this.plannedVvolIdField;
            }
            set {
                this.plannedVvolIdField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://types.capability.policy.data.vasa.vim.vmware.com/xsd")]
    public partial class TimeSpan {
        
        private string unitField;
        
        private int valueField;

        /// <remarks/>
        public string unit {
            get {
                return this.unitField;
            }
            set {
                this.unitField = value;
            }
        }
        
        /// <remarks/>
        public int value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    public class VASASearchableKeys
    {
        public const string VMW_VmID = "VMW_VmID";
        public const string VMW_VVolType = "VMW_VVolType";
        public const string VMW_VVolName = "VMW_VVolName";
    }


    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vvol.data.vasa.vim.vmware.com/xsd")]
    public partial class VirtualVolumeBitmapResult {
        
        private byte[] chunkBitmapField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] chunkBitmap {
            get {
                return this.chunkBitmapField;
            }
            set {
                this.chunkBitmapField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vvol.data.vasa.vim.vmware.com/xsd")]
    public partial class VirtualVolumeHandle : BaseStorageEntity {
        
        private ProtocolEndpointInbandId peInBandIdField;
        
        private string vvolSecondaryIdField;

        /// <remarks/>
        public ProtocolEndpointInbandId peInBandId {
            get {
                return this.peInBandIdField;
            }
            set {
                this.peInBandIdField = value;
            }
        }
        
        /// <remarks/>
        public string vvolSecondaryId {
            get {
                return this.vvolSecondaryIdField;
            }
            set {
                this.vvolSecondaryIdField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vvol.data.vasa.vim.vmware.com/xsd")]
    public partial class VirtualVolumeInfo : BaseStorageEntity {
        
        private NameValuePair[] metadataField;
        
        private string vvolIdField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("metadata")]
        public NameValuePair[] metadata {
            get {
                return this.metadataField;
            }
            set {
                this.metadataField = value;
            }
        }
        
        /// <remarks/>
        public string vvolId {
            get {
                return this.vvolIdField;
            }
            set {
                this.vvolIdField = value;
            }
        }

        public void addMetadata(NameValuePair metadataElement) {
            if (this.metadata == null) this.metadata = new NameValuePair[0];
            System.Array.Resize(ref this.metadataField, this.metadataField.Length + 1);
            this.metadataField[this.metadataField.Length - 1] = metadataElement;
        }

        public void updateMetadata(NameValuePair metadataElement) {
            NameValuePair targetElement = getMetadata( new NameValuePair(metadataElement.parameterName, ""));
            if (targetElement == null) {
                addMetadata(metadataElement);
                return;
            }
            targetElement.parameterValue = metadataElement.parameterValue;
        }

        public void updateMetadata(NameValuePair[] metadata) {
            for (int c = 0; c < metadata.Length; ++c) updateMetadata(metadata[c]);
        }

        public NameValuePair getMetadata(NameValuePair metadataElementConstraint) {
            if (this.metadataField == null) return null;
            for (int c = 0; c < this.metadataField.Length; ++c) {
                if (this.metadataField[c].parameterName.Equals(metadataElementConstraint.parameterName))
                    return this.metadataField[c];
            }
            return null;
        }

        public string getMetadataParameterValue(string parameterName) {
            NameValuePair md = getMetadata(new NameValuePair(parameterName, ""));
            return md == null ? null : md.parameterValue;
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vvol.data.vasa.vim.vmware.com/xsd")]
    public partial class VirtualVolumeUnsharedChunksResult {
        
        private long chunkSizeBytesField;
        
        private long scannedChunksField;
        
        private long unsharedChunksField;

        /// <remarks/>
        public long chunkSizeBytes {
            get {
                return this.chunkSizeBytesField;
            }
            set {
                this.chunkSizeBytesField = value;
            }
        }
        
        /// <remarks/>
        public long scannedChunks {
            get {
                return this.scannedChunksField;
            }
            set {
                this.scannedChunksField = value;
            }
        }
        
        /// <remarks/>
        public long unsharedChunks {
            get {
                return this.unsharedChunksField;
            }
            set {
                this.unsharedChunksField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://capability.policy.data.vasa.vim.vmware.com/xsd")]
    public partial class ConstraintInstance {
        
        private PropertyInstance[] propertyInstanceField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("propertyInstance")]
        public PropertyInstance[] propertyInstance {
            get {
                return this.propertyInstanceField;
            }
            set {
                this.propertyInstanceField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vvol.data.vasa.vim.vmware.com/xsd")]
    public partial class ContainerSpaceStats {
        
        private long logicalFreeField;
        
        private long logicalLimitField;
        
        private long logicalUsedField;
        
        private string objectIdField;
        
        private long physicalFreeField;
        
        private long physicalTotalField;
        
        private long physicalUsedField;

        /// <remarks/>
        public long logicalFree {
            get {
                return this.logicalFreeField;
            }
            set {
                this.logicalFreeField = value;
            }
        }
        
        /// <remarks/>
        public long logicalLimit {
            get {
                return this.logicalLimitField;
            }
            set {
                this.logicalLimitField = value;
            }
        }
        
        /// <remarks/>
        public long logicalUsed {
            get {
                return this.logicalUsedField;
            }
            set {
                this.logicalUsedField = value;
            }
        }
        
        /// <remarks/>
        public string objectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        /// <remarks/>
        public long physicalFree {
            get {
                return this.physicalFreeField;
            }
            set {
                this.physicalFreeField = value;
            }
        }
        
        /// <remarks/>
        public long physicalTotal {
            get {
                return this.physicalTotalField;
            }
            set {
                this.physicalTotalField = value;
            }
        }
        
        /// <remarks/>
        public long physicalUsed {
            get {
                return this.physicalUsedField;
            }
            set {
                this.physicalUsedField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://profile.policy.data.vasa.vim.vmware.com/xsd")]
    public partial class DefaultProfile : StorageProfile {
        
        private string[] entityTypeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("entityType")]
        public string[] entityType {
            get {
                return this.entityTypeField;
            }
            set {
                this.entityTypeField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://types.capability.policy.data.vasa.vim.vmware.com/xsd")]
    public partial class DiscreteSet {
        
        private object[] valuesField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("values", Namespace="http://types.capability.policy.data.vasa.vim.vmware.com/xsd")]
        public object[] values {
            get {
                return this.valuesField;
            }
            set {
                this.valuesField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://policy.data.vasa.vim.vmware.com/xsd")]
    public partial class ExtendedElementDescription {
        
        private string keyField;
        
        private string labelField;
        
        private KeyAnyValue[] messageArgField;
        
        private string messageCatalogKeyPrefixField;
        
        private string summaryField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        /// <remarks/>
        public string key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        /// <remarks/>
        public string label {
            get {
                return this.labelField;
            }
            set {
                this.labelField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("messageArg")]
        public KeyAnyValue[] messageArg {
            get {
                return this.messageArgField;
            }
            set {
                this.messageArgField = value;
            }
        }
        
        /// <remarks/>
        public string messageCatalogKeyPrefix {
            get {
                return this.messageCatalogKeyPrefixField;
            }
            set {
                this.messageCatalogKeyPrefixField = value;
            }
        }
        
        /// <remarks/>
        public string summary {
            get {
                return this.summaryField;
            }
            set {
                this.summaryField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://capability.policy.data.vasa.vim.vmware.com/xsd")]
    public partial class GenericTypeInfo : TypeInfo {
        
        private string genericTypeNameField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        /// <remarks/>
        public string genericTypeName {
            get {
                return this.genericTypeNameField;
            }
            set {
                this.genericTypeNameField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://data.vasa.vim.vmware.com/xsd")]
    public partial class HostInitiatorInfo : BaseStorageEntity {
        
        private string iscsiIdentifierField;
        
        private string nodeWwnField;
        
        private string portWwnField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string iscsiIdentifier {
            get {
                return this.iscsiIdentifierField;
            }
            set {
                this.iscsiIdentifierField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string nodeWwn {
            get {
                return this.nodeWwnField;
            }
            set {
                this.nodeWwnField = value;
            }
        }
        
        /// <remarks/>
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

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://policy.data.vasa.vim.vmware.com/xsd")]
    public partial class KeyAnyValue {
        
        private string keyField;
        
        private object valueField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        /// <remarks/>
        public string key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        /// <remarks/>
        public object value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://data.vasa.vim.vmware.com/xsd")]
    public partial class MessageCatalog {
        
        private string catalogNameField;
        
        private string catalogUriField;
        
        private string catalogVersionField;
        
        private System.Nullable<System.DateTime> lastModifiedField;
        
        private bool lastModifiedFieldSpecified;
        
        private string localeField;
        
        private string moduleNameField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string catalogName {
            get {
                return this.catalogNameField;
            }
            set {
                this.catalogNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string catalogUri {
            get {
                return this.catalogUriField;
            }
            set {
                this.catalogUriField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string catalogVersion {
            get {
                return this.catalogVersionField;
            }
            set {
                this.catalogVersionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> lastModified {
            get {
                return this.lastModifiedField;
            }
            set {
                this.lastModifiedField = value;
                this.lastModifiedSpecified = true;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool lastModifiedSpecified {
            get {
                return this.lastModifiedFieldSpecified;
            }
            set {
                this.lastModifiedFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string locale {
            get {
                return this.localeField;
            }
            set {
                this.localeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string moduleName {
            get {
                return this.moduleNameField;
            }
            set {
                this.moduleNameField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://data.vasa.vim.vmware.com/xsd")]
    public partial class MountInfo {
        
        private string filePathField;
        
        private string serverNameField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string filePath {
            get {
                return this.filePathField;
            }
            set {
                this.filePathField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string serverName {
            get {
                return this.serverNameField;
            }
            set {
                this.serverNameField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://provider.capability.policy.data.vasa.vim.vmware.com/xsd")]
    public partial class NamespaceInfo {
        
        private string namespaceField;
        
        private string versionField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string @namespace {
            get {
                return this.namespaceField;
            }
            set {
                this.namespaceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://data.vasa.vim.vmware.com/xsd")]
    [System.Runtime.Serialization.DataContractAttribute(Name="NameValuePair", Namespace="http://data.vasa.vim.vmware.com/xsd")]
    public partial class NameValuePair {
        
        private string parameterNameField;
        
        private string parameterValueField;
        public NameValuePair() { }

        public NameValuePair(string parameterName, string parameterValue) {
            this.parameterName = parameterName;
            this.parameterValue = parameterValue;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute(Name="parameterName", IsRequired=false)]
        public string parameterName {
            get {
                return this.parameterNameField;
            }
            set {
                this.parameterNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute(Name="parameterValue", IsRequired=false)]
        public string parameterValue {
            get {
                return this.parameterValueField;
            }
            set {
                this.parameterValueField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DiscreteSet))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TimeSpan))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Range))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://capability.policy.data.vasa.vim.vmware.com/xsd")]
    public partial class PropertyInstance {
        
        private string idField;
        
        private object valueField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        /// <remarks/>
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public object value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DiscreteSet))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TimeSpan))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Range))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://capability.policy.data.vasa.vim.vmware.com/xsd")]
    public partial class PropertyMetadata {
        
        private object[] allowedValueField;
        
        private object defaultValueField;
        
        private bool hintField;
        
        private bool hintFieldSpecified;
        
        private string idField;
        
        private bool mandatoryField;
        
        private string requirementsTypeHintField;
        
        private ExtendedElementDescription summaryField;
        
        private TypeInfo typeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("type", Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string objectType {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("allowedValue", Type=typeof(object))]
        public object[] allowedValue {
            get {
                return this.allowedValueField;
            }
            set {
                this.allowedValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Type=typeof(object))]
        public object defaultValue {
            get {
                return this.defaultValueField;
            }
            set {
                this.defaultValueField = value;
            }
        }
        
        /// <remarks/>
        public bool hint {
            get {
                return this.hintField;
            }
            set {
                this.hintField = value;
                this.hintSpecified = true;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hintSpecified {
            get {
                return this.hintFieldSpecified;
            }
            set {
                this.hintFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public bool mandatory {
            get {
                return this.mandatoryField;
            }
            set {
                this.mandatoryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string requirementsTypeHint {
            get {
                return this.requirementsTypeHintField;
            }
            set {
                this.requirementsTypeHintField = value;
            }
        }
        
        /// <remarks/>
        public ExtendedElementDescription summary {
            get {
                return this.summaryField;
            }
            set {
                this.summaryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=false)]
        public TypeInfo type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vvol.data.vasa.vim.vmware.com/xsd")]
    public partial class ProtocolEndpoint : BaseStorageEntity {
        
        private string authTypeField;
        
        private string inBandBindCapabilityField;
        
        private ProtocolEndpointInbandId inBandIdField;
        
        private string[] transportIpAddressField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string authType {
            get {
                return this.authTypeField;
            }
            set {
                this.authTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://vvol.data.vasa.vim.vmware.com/xsd")]
        public string inBandBindCapability {
            get {
                return this.inBandBindCapabilityField;
            }
            set {
                this.inBandBindCapabilityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://vvol.data.vasa.vim.vmware.com/xsd")]
        public ProtocolEndpointInbandId inBandId {
            get {
                return this.inBandIdField;
            }
            set {
                this.inBandIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("transportIpAddress")]
        public string[] transportIpAddress {
            get {
                return this.transportIpAddressField;
            }
            set {
                this.transportIpAddressField = value;
            }
        }

        public override bool Equals(object obj) {
            ProtocolEndpoint pe2 = obj as ProtocolEndpoint;
            if (pe2 == null)
                return false;
            // Without an identifier an endpoint equals only itself, as its hash code is then its own.
            if (uniqueIdentifier == null || pe2.uniqueIdentifier == null)
                return ReferenceEquals(this, pe2);
            return uniqueIdentifier.Equals(pe2.uniqueIdentifier);
        }

        public override int GetHashCode() {
            return uniqueIdentifier == null ? base.GetHashCode() : uniqueIdentifier.GetHashCode();
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://policy.data.vasa.vim.vmware.com/xsd")]
    public partial class ResourceAssociation {
        
        private string profileIdField;
        
        private string resourceIdField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        /// <remarks/>
        public string profileId {
            get {
                return this.profileIdField;
            }
            set {
                this.profileIdField = value;
            }
        }
        
        /// <remarks/>
        public string resourceId {
            get {
                return this.resourceIdField;
            }
            set {
                this.resourceIdField = value;
            }
        }
    }
}
