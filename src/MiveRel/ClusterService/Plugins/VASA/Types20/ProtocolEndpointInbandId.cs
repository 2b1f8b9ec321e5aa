/*
 * Holds a LUN identifier and a protocol endpoint type string as XML-serializable data, and writes
 * the runtime class name as a namespace-qualified type attribute.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;


[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vvol.data.vasa.vim.vmware.com/xsd")]
public partial class ProtocolEndpointInbandId {
    
    private string lunIdField;
    
    private string protocolEndpointTypeField;
    
    [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://data.vasa.vim.vmware.com/xsd")]
    public string type {
        get {
            // GetType().Name reports the runtime class, so a subclass would emit its own name.
            return this.GetType().Name;
        }
        // XmlSerializer writes only read/write properties, so this empty setter lets the attribute
        // be emitted. Values read back on deserialization are discarded.
        set {
        }
    }
    
    public string lunId {
        get {
            return this.lunIdField;
        }
        set {
            this.lunIdField = value;
        }
    }
    
    public string protocolEndpointType {
        get {
            return this.protocolEndpointTypeField;
        }
        set {
            this.protocolEndpointTypeField = value;
        }
    }
}
