namespace MiveRel.ClusterService.Plugins.VASA.Types20 {
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://data.vasa.vim.vmware.com/xsd")]
    public class StorageArray : BaseStorageEntity {
        
        private string[] alternateNameField;
        
        private string arrayNameField;
        
        private string firmwareField;
        
        private string modelIdField;
        
        private int priorityField;
        
        private bool priorityFieldSpecified;
        
        private string[] supportedBlockField;
        
        private string[] supportedFileSystemField;
        
        private string[] supportedProfileField;
        
        private string vendorIdField;
        
        /// <summary>
        /// Putting XmlElement on the array writes each name as its own repeated alternateName
        /// element with no wrapper element. With IsNullable set, a null entry is written as an
        /// element marked xsi:nil.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("alternateName", IsNullable=true)]
        public string[] alternateName {
            get {
                return this.alternateNameField;
            }
            set {
                this.alternateNameField = value;
            }
        }
        
        /// <summary>
        /// IsNullable makes a null arrayName appear as an xsi:nil element instead of being left
        /// out. The same holds for firmware, modelId and vendorId.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string arrayName {
            get {
                return this.arrayNameField;
            }
            set {
                this.arrayNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string firmware {
            get {
                return this.firmwareField;
            }
            set {
                this.firmwareField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string modelId {
            get {
                return this.modelIdField;
            }
            set {
                this.modelIdField = value;
            }
        }
        
        /// <summary>
        /// An int cannot be null, so the serializer writes this element only while
        /// prioritySpecified is true. The setter raises that flag, so assigning even 0 emits
        /// &lt;priority&gt;0&lt;/priority&gt;. An untouched instance, whose flag defaults to false,
        /// omits the element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute()]
        public int priority {
            get {
                return this.priorityField;
            }
            set {
                this.priorityField = value;
                this.prioritySpecified = true;
            }
        }
        
        /// <summary>
        /// This flag is not written as an element; XmlSerializer pairs it with priority through the
        /// Specified naming pattern. Clearing it after assigning priority drops the element, but
        /// any later priority assignment sets it back to true.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool prioritySpecified {
            get {
                return this.priorityFieldSpecified;
            }
            set {
                this.priorityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("supportedBlock", IsNullable=true)]
        public string[] supportedBlock {
            get {
                return this.supportedBlockField;
            }
            set {
                this.supportedBlockField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("supportedFileSystem", IsNullable=true)]
        public string[] supportedFileSystem {
            get {
                return this.supportedFileSystemField;
            }
            set {
                this.supportedFileSystemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("supportedProfile", IsNullable=true)]
        public string[] supportedProfile {
            get {
                return this.supportedProfileField;
            }
            set {
                this.supportedProfileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string vendorId {
            get {
                return this.vendorIdField;
            }
            set {
                this.vendorIdField = value;
            }
        }
    }
}
