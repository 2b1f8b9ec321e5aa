/*
 * Holds a provider-info record as a plain class that XmlSerializer maps to and from XML in the
 * given namespace, plus enumerations whose member names become XML text. Each public property
 * wraps a private backing field. The three long-valued properties each pair with an XmlIgnore'd
 * Specified flag that their setters raise, so the serializer writes those elements only after a
 * value has been assigned. Clone yields a shallow copy, and the type property writes the runtime
 * class name as an attribute while discarding whatever is read back.
 */
using System;
using System.Xml.Serialization;

namespace MiveRel.ClusterService.Plugins.VASA.Types20
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://data.vasa.vim.vmware.com/xsd")]
    public class VasaProviderInfo  {
        
        private string defaultNamespaceField;
        
        private long defaultSessionTimeoutInSecondsField;

        /// <summary>
        /// Stays false until the timeout setter runs or the flag is set directly, so a default of 0
        /// is left out of the XML rather than sent as a real timeout.
        /// </summary>
        private bool defaultSessionTimeoutInSecondsFieldSpecified;

        private string nameField;
        
        private bool needsExplicitActivationField;

        private bool retainVasaProviderCertificateField;
        
        private string sessionIdField;

        private string[] supportedProfileField;
        
        private VendorModel[] supportedVendorModelField;
        
        private string uidField;
        
        private decimal vasaApiVersionField;
        
        private string vasaProviderVersionField;

        private long maxBatchSizeField;

        private bool maxBatchSizeFieldSpecified;

        private long maxConcurrentRequestsPerSessionField;

        private bool maxConcurrentRequestsPerSessionFieldSpecified;

        /// <summary>
        /// Written as a namespace-qualified attribute on every serialized instance; because the
        /// value comes from the runtime type, a subclass instance reports the subclass name.
        /// </summary>
        [XmlAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type
        {
            get
            {
                return GetType().Name;
            }
            // The empty setter lets XmlSerializer treat this as a read-write member and accept the
            // attribute on input without storing it.
            set
            {
            }
        }

        /// <summary>
        /// MemberwiseClone copies field by field, so the supportedProfile and supportedVendorModel
        /// arrays are shared between original and copy; replacing an element in one is seen by the
        /// other.
        /// </summary>
        public VasaProviderInfo Clone()
        {
            return (VasaProviderInfo)this.MemberwiseClone();
        }

        /// <summary>
        /// IsNullable makes a null value appear as an empty element marked xsi:nil instead of being
        /// omitted.
        /// </summary>
        [XmlElementAttribute(IsNullable=true)]
        public string defaultNamespace {
            get {
                return this.defaultNamespaceField;
            }
            set {
                this.defaultNamespaceField = value;
            }
        }
        
        public long defaultSessionTimeoutInSeconds {
            get {
                return this.defaultSessionTimeoutInSecondsField;
            }
            set {
                this.defaultSessionTimeoutInSecondsField = value;
                // Raising the flag here is what makes the serializer emit the element; assigning 0
                // still counts as specified.
                this.defaultSessionTimeoutInSecondsSpecified = true;
            }
        }

        /// <summary>
        /// XmlSerializer links this flag to defaultSessionTimeoutInSeconds by the
        /// name-plus-Specified pattern, so renaming either one breaks the pairing.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool defaultSessionTimeoutInSecondsSpecified {
            get {
                return this.defaultSessionTimeoutInSecondsFieldSpecified;
            }
            set {
                this.defaultSessionTimeoutInSecondsFieldSpecified = value;
            }
        }
        
        [XmlElementAttribute(IsNullable=true)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <summary>
        /// With no Specified flag, this and retainVasaProviderCertificate are always written, as
        /// false when never set.
        /// </summary>
        public bool needsExplicitActivation {
            get {
                return this.needsExplicitActivationField;
            }
            set {
                this.needsExplicitActivationField = value;
            }
        }

        public bool retainVasaProviderCertificate {
            get {
                return this.retainVasaProviderCertificateField;
            }
            set {
                this.retainVasaProviderCertificateField = value;
            }
        }
        
        [XmlElementAttribute(IsNullable=true)]
        public string sessionId {
            get {
                return this.sessionIdField;
            }
            set {
                this.sessionIdField = value;
            }
        }

        /// <summary>
        /// XmlElement on an array writes each item as a repeated supportedProfile element directly
        /// under the parent, with no wrapping element.
        /// </summary>
        [XmlElement("supportedProfile", IsNullable=true)]
        public string[] supportedProfile {
            get {
                return this.supportedProfileField;
            }
            set {
                this.supportedProfileField = value;
            }
        }
        
        [XmlElement("supportedVendorModel", IsNullable=true)]
        public VendorModel[] supportedVendorModel {
            get {
                return this.supportedVendorModelField;
            }
            set {
                this.supportedVendorModelField = value;
            }
        }

        /// <summary>
        /// Without IsNullable, a null uid is simply omitted from the output.
        /// </summary>
        public string uid {
            get {
                return this.uidField;
            }
            set {
                this.uidField = value;
            }
        }
        
        /// <summary>
        /// Always serialized, so an unset value goes out as 0.
        /// </summary>
        public decimal vasaApiVersion {
            get {
                return this.vasaApiVersionField;
            }
            set {
                this.vasaApiVersionField = value;
            }
        }

        public string vasaProviderVersion {
            get {
                return this.vasaProviderVersionField;
            }
            set {
                this.vasaProviderVersionField = value;
            }
        }

        public long maxBatchSize {
            get {
                return this.maxBatchSizeField;
            }
            set {
                this.maxBatchSizeField = value;
                this.maxBatchSizeSpecified = true;
            }
        }

        /// <summary>
        /// Setting this back to false after maxBatchSize was assigned suppresses the element again
        /// while keeping the stored value.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maxBatchSizeSpecified {
            get {
                return this.maxBatchSizeFieldSpecified;
            }
            set {
                this.maxBatchSizeFieldSpecified = value;
            }
        }

        public long maxConcurrentRequestsPerSession {
            get {
                return this.maxConcurrentRequestsPerSessionField;
            }
            set {
                this.maxConcurrentRequestsPerSessionField = value;
                this.maxConcurrentRequestsPerSessionSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maxConcurrentRequestsPerSessionSpecified {
            get {
                return this.maxConcurrentRequestsPerSessionFieldSpecified;
            }
            set {
                this.maxConcurrentRequestsPerSessionFieldSpecified = value;
            }
        }
    }

    /// <summary>
    /// XmlSerializer writes and matches these member names verbatim and case-sensitively, so
    /// renaming one changes the XML text and makes older input fail to parse.
    /// </summary>
    public enum BlockEnum {
        
        FC,
        
        FCoE,
        
        ISCSI,
        
        Other,
        
        block,
    }

    public enum ComplianceStatusEnum {
        
        compliant,
        
        nonCompliant,
        
        unknown,
    }

    /// <summary>
    /// SCSI appears here and in ProtocolEndpointTypeEnum as separate types, so a value of one
    /// cannot be assigned to the other without conversion.
    /// </summary>
    public enum ProtocolEndpointAuthEnum {
        
        System,
        
        Kerberos5,
        
        SCSI,
        
        NoAccess,
    }

    public enum ProtocolEndpointTypeEnum {
        
        SCSI,
        
        NFS,
        
        NFS4x,
    }

    public enum TaskStateEnum {
        
        Error,
        
        Queued,
        
        Running,
        
        Success,
    }

    public enum VirtualVolumeTypeEnum {
        
        Config,
        
        Data,
        
        Swap,
        
        Memory,
        
        Other,
    }
}
