namespace MiveRel.ClusterService.Plugins.VASA.Types20 {
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://data.vasa.vim.vmware.com/xsd")]
    public class UsageContext {
        
        private string[] chapUsernameField;
        
        private HostInitiatorInfo[] hostInitiatorField;
        
        private string[] iscsiInitiatorIpAddressField;
        
        private MountInfo[] mountPointField;
        
        private long sessionTimeoutInSecondsField;
        
        private bool sessionTimeoutInSecondsFieldSpecified;
        
        private string vcGuidField;
        
        private string hostIoIpAddressField;
        
        private string hostGuidField;
        
        private string[] subscribeEventField;
        
        /// <summary>
        /// The getter returns the runtime class name, so an instance of a subclass writes its own
        /// name in this qualified attribute. The empty setter lets XmlSerializer accept the
        /// attribute on read while discarding the incoming value.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        /// <summary>
        /// Each string becomes a separate chapUsername element with no enclosing list element. The
        /// same flattening applies to hostInitiator, iscsiInitiatorIpAddress, mountPoint and
        /// subscribeEvent.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("chapUsername", IsNullable=true)]
        public string[] chapUsername {
            get {
                return this.chapUsernameField;
            }
            set {
                this.chapUsernameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("hostInitiator", IsNullable=true)]
        public HostInitiatorInfo[] hostInitiator {
            get {
                return this.hostInitiatorField;
            }
            set {
                this.hostInitiatorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("iscsiInitiatorIpAddress", IsNullable=true)]
        public string[] iscsiInitiatorIpAddress {
            get {
                return this.iscsiInitiatorIpAddressField;
            }
            set {
                this.iscsiInitiatorIpAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("mountPoint", IsNullable=true)]
        public MountInfo[] mountPoint {
            get {
                return this.mountPointField;
            }
            set {
                this.mountPointField = value;
            }
        }
        
        /// <summary>
        /// This setter leaves sessionTimeoutInSecondsSpecified untouched, so a caller must also set
        /// that flag to true or the serializer omits the element. For example, with the flag still
        /// false, assigning 300 writes nothing.
        /// </summary>
        public long sessionTimeoutInSeconds {
            get {
                return this.sessionTimeoutInSecondsField;
            }
            set {
                this.sessionTimeoutInSecondsField = value;
            }
        }
        
        /// <summary>
        /// The flag is excluded from the XML itself. XmlSerializer pairs it with
        /// sessionTimeoutInSeconds by name and sets it to true when reading a document that
        /// contains that element.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool sessionTimeoutInSecondsSpecified {
            get {
                return this.sessionTimeoutInSecondsFieldSpecified;
            }
            set {
                this.sessionTimeoutInSecondsFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string vcGuid {
            get {
                return this.vcGuidField;
            }
            set {
                this.vcGuidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string hostIoIpAddress {
            get {
                return this.hostIoIpAddressField;
            }
            set {
                this.hostIoIpAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string hostGuid {
            get {
                return this.hostGuidField;
            }
            set {
                this.hostGuidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string[] subscribeEvent {
            get {
                return this.subscribeEventField;
            }
            set {
                this.subscribeEventField = value;
            }
        }
    }
}
