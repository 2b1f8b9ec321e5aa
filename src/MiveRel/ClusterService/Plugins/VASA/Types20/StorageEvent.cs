namespace MiveRel.ClusterService.Plugins.VASA.Types20 {
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://data.vasa.vim.vmware.com/xsd")]
    public class StorageEvent {
        
        private string eventConfigTypeField;
        
        private long eventIdField;
        
        private bool eventIdFieldSpecified;
        
        private string eventObjTypeField;
        
        private System.Nullable<System.DateTime> eventTimeStampField;
        
        private bool eventTimeStampFieldSpecified;
        
        private string eventTypeField;
        
        private string messageIdField;
        
        private string objectIdField;
        
        private NameValuePair[] parameterListField;
        
        private string arrayIdField;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string eventConfigType {
            get {
                return this.eventConfigTypeField;
            }
            set {
                this.eventConfigTypeField = value;
            }
        }
        
        public long eventId {
            get {
                return this.eventIdField;
            }
            set {
                this.eventIdField = value;
                this.eventIdSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool eventIdSpecified {
            get {
                return this.eventIdFieldSpecified;
            }
            set {
                this.eventIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string eventObjType {
            get {
                return this.eventObjTypeField;
            }
            set {
                this.eventObjTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> eventTimeStamp {
            get {
                return this.eventTimeStampField;
            }
            set {
                this.eventTimeStampField = value;
                this.eventTimeStampSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool eventTimeStampSpecified {
            get {
                return this.eventTimeStampFieldSpecified;
            }
            set {
                this.eventTimeStampFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string eventType {
            get {
                return this.eventTypeField;
            }
            set {
                this.eventTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string messageId {
            get {
                return this.messageIdField;
            }
            set {
                this.messageIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string objectId {
            get {
                return this.objectIdField;
            }
            set {
                this.objectIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("parameterList", IsNullable=true)]
        public NameValuePair[] parameterList {
            get {
                return this.parameterListField;
            }
            set {
                this.parameterListField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string arrayId {
            get {
                return this.arrayIdField;
            }
            set {
                this.arrayIdField = value;
            }
        }
    }
}
