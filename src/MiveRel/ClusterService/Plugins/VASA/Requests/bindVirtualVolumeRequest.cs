using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;
 namespace MiveRel.ClusterService.Plugins.VASA.Requests
{
 [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
 [DebuggerStepThroughAttribute()]
 [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
 [MessageContractAttribute(WrapperName="bindVirtualVolume", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
 public class bindVirtualVolumeRequest
 {
  [MessageBodyMember(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
  [XmlElement("vvolId", IsNullable=false)]
  public string[] vvolId;
  
  [MessageBodyMember(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
  [XmlElement("bindContext", IsNullable=false)]
  public string bindContext;
  
  [MessageBodyMember(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
  [XmlElement("containerCookie", IsNullable=true)]
  public string containerCookie;
  
  public bindVirtualVolumeRequest()
  {
  }
  
  public bindVirtualVolumeRequest(string[] vvolId, string bindContext, string containerCookie)
  {
   this.vvolId = vvolId;
   this.bindContext = bindContext;
   this.containerCookie = containerCookie;
  }
 }
}
