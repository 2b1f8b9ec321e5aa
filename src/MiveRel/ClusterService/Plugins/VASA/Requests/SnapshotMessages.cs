namespace MiveRel.ClusterService.Plugins.VASA.Requests {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="revertVirtualVolume", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
    public partial class revertVirtualVolumeRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("vvolId")]
        public string vvolId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("snapshotVvolId")]
        public string snapshotVvolId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("containerCookie", IsNullable=true)]
        public string containerCookie;
        
        public revertVirtualVolumeRequest() {
        }
        
        public revertVirtualVolumeRequest(string vvolId, string snapshotVvolId, string containerCookie) {
            this.vvolId = vvolId;
            this.snapshotVvolId = snapshotVvolId;
            this.containerCookie = containerCookie;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="snapshotVirtualVolume", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
    public partial class snapshotVirtualVolumeRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("snapshotInfo")]
        public MiveRel.ClusterService.Plugins.VASA.Types20.VirtualVolumeInfo[] snapshotInfo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("timeoutMS")]
        public long timeoutMS;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("containerCookie", IsNullable=true)]
        public string containerCookie;
        
        public snapshotVirtualVolumeRequest() {
        }
        
        public snapshotVirtualVolumeRequest(MiveRel.ClusterService.Plugins.VASA.Types20.VirtualVolumeInfo[] snapshotInfo, long timeoutMS, string containerCookie) {
            this.snapshotInfo = snapshotInfo;
            this.timeoutMS = timeoutMS;
            this.containerCookie = containerCookie;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="snapshotVirtualVolumeResponse", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
    public partial class snapshotVirtualVolumeResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("return", IsNullable=true)]
        public MiveRel.ClusterService.Plugins.VASA.Types20.BatchReturnStatus[] @return;
        
        public snapshotVirtualVolumeResponse() {
        }
        
        public snapshotVirtualVolumeResponse(MiveRel.ClusterService.Plugins.VASA.Types20.BatchReturnStatus[] @return) {
            this.@return = @return;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="unsharedBitmapVirtualVolume", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
    public partial class unsharedBitmapVirtualVolumeRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("vvolId")]
        public string vvolId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("baseVvolId")]
        public string baseVvolId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("segmentStartOffsetBytes")]
        public long segmentStartOffsetBytes;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("segmentLengthBytes")]
        public long segmentLengthBytes;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("chunkSizeBytes")]
        public long chunkSizeBytes;
        
        public unsharedBitmapVirtualVolumeRequest() {
        }
        
        public unsharedBitmapVirtualVolumeRequest(string vvolId, string baseVvolId, long segmentStartOffsetBytes, long segmentLengthBytes, long chunkSizeBytes) {
            this.vvolId = vvolId;
            this.baseVvolId = baseVvolId;
            this.segmentStartOffsetBytes = segmentStartOffsetBytes;
            this.segmentLengthBytes = segmentLengthBytes;
            this.chunkSizeBytes = chunkSizeBytes;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="unsharedChunksVirtualVolume", WrapperNamespace="http://com.vmware.vim.vasa/2.0/xsd", IsWrapped=true)]
    public partial class unsharedChunksVirtualVolumeRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("vvolId")]
        public string vvolId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("baseVvolId", IsNullable=true)]
        public string baseVvolId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("segmentStartOffsetBytes")]
        public long segmentStartOffsetBytes;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://com.vmware.vim.vasa/2.0/xsd")]
        [System.Xml.Serialization.XmlElementAttribute("segmentLengthBytes")]
        public long segmentLengthBytes;
        
        public unsharedChunksVirtualVolumeRequest() {
        }
        
        public unsharedChunksVirtualVolumeRequest(string vvolId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string baseVvolId, long segmentStartOffsetBytes, long segmentLengthBytes) {
            this.vvolId = vvolId;
            this.baseVvolId = baseVvolId;
            this.segmentStartOffsetBytes = segmentStartOffsetBytes;
            this.segmentLengthBytes = segmentLengthBytes;
        }
    }
}
