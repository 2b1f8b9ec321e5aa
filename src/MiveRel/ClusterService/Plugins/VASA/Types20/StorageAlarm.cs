namespace MiveRel.ClusterService.Plugins.VASA.Types20 {
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WSDLToWebService", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://data.vasa.vim.vmware.com/xsd")]
    public class StorageAlarm {
        
        private long alarmIdField;
        
        private bool alarmIdFieldSpecified;
        
        private System.Nullable<System.DateTime> alarmTimeStampField;
        
        private bool alarmTimeStampFieldSpecified;
        
        private string alarmTypeField;
        
        private string messageIdField;
        
        private string objectIdField;
        
        private string objectTypeField;
        
        private NameValuePair[] parameterListField;
        
        private string statusField;
        
        private string containerIdField;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
        public string type {
            get {
                return this.GetType().Name;
            }
            set {
            }
        }
        
        public long alarmId {
            get {
                return this.alarmIdField;
            }
            set {
                this.alarmIdField = value;
                this.alarmIdFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool alarmIdSpecified {
            get {
                return this.alarmIdFieldSpecified;
            }
            set {
                this.alarmIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> alarmTimeStamp {
            get {
                return this.alarmTimeStampField;
            }
            set {
                this.alarmTimeStampField = value;
                this.alarmTimeStampFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool alarmTimeStampSpecified {
            get {
                return this.alarmTimeStampFieldSpecified;
            }
            set {
                this.alarmTimeStampFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string alarmType {
            get {
                return this.alarmTypeField;
            }
            set {
                this.alarmTypeField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string objectType {
            get {
                return this.objectTypeField;
            }
            set {
                this.objectTypeField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string containerId {
            get {
                return this.containerIdField;
            }
            set {
                this.containerIdField = value;
            }
        }
    }
}
