using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;
using MiveRel.ClusterService.Plugins.VASA.Types20;

namespace MiveRel.ClusterService.Plugins.VASA.Requests
{
 [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
 [DebuggerStepThroughAttribute()]
 [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
 [MessageContractAttribute(WrapperName="createVirtualVolume", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
 public class createVirtualVolumeRequest
 {
  [MessageBodyMember(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
  [XmlElement("containerId", IsNullable=true)]
  public string containerId;
  
  [MessageBodyMember(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
  [XmlElement("vvolType", IsNullable=true)]
  public string vvolType;
  
  [MessageBodyMember(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
  [XmlElement("storageProfile", IsNullable=true)]
  public StorageProfile storageProfile;
  
  [MessageBodyMember(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
  [XmlElement("sizeInMB")]
  public long sizeInMB;
  
  [MessageBodyMember(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
  [XmlElement("metadata")]
  public NameValuePair[] metadata;
  
  [MessageBodyMember(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
  [XmlElement("containerCookie")]
  public string containerCookie;
  
  public createVirtualVolumeRequest()
  {
  }
  
  public createVirtualVolumeRequest(string containerId, string vvolType, StorageProfile storageProfile, long sizeInMB, NameValuePair[] metadata, string containerCookie)
  {
   this.containerId = containerId;
   this.vvolType = vvolType;
   this.storageProfile = storageProfile;
   this.sizeInMB = sizeInMB;
   this.metadata = metadata;
   this.containerCookie = containerCookie;
  }
 }
}
