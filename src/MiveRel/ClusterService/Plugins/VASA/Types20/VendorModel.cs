namespace MiveRel.ClusterService.Plugins.VASA.Types20 {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://data.vasa.vim.vmware.com/xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://data.vasa.vim.vmware.com/xsd", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd", Name="VendorModel")]
    [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document, Use=System.ServiceModel.OperationFormatUse.Literal, SupportFaults=false)]
    public class VendorModel {
        
        private string modelIdField;
        
        private string vendorIdField;
        
        /// <summary>
        /// This property has no DataMember attribute, so only XmlSerializer writes this
        /// runtime-class-name attribute. The data contract holds just modelId and vendorId.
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
        /// Without IsNullable, a null modelId is left out of the XML rather than written as an
        /// xsi:nil element. vendorId behaves the same way.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://data.vasa.vim.vmware.com/xsd")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string modelId {
            get {
                return this.modelIdField;
            }
            set {
                this.modelIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://data.vasa.vim.vmware.com/xsd")]
        [System.Runtime.Serialization.DataMemberAttribute()]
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
