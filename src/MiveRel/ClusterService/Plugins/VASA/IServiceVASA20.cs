/*
 * Defines the SOAP service contract that WCF hosts for the VASA 2.0 operations, mapping the action
 * named in each incoming message to one method of the implementing class. Most methods take one
 * request object and return one response object from the Requests and Responses namespaces, so
 * those classes fix the XML body layout. requestCSR, registerCASignedProviderCertificate and
 * setContext instead take their arguments directly rather than through a Request type. Every
 * operation uses the XmlSerializer and none is marked one-way, so each call gets a reply or a
 * fault. The interface itself imposes no call order or shared state; any such rules belong to the
 * implementation.
 */
using MiveRel.ClusterService.Plugins.VASA.Types20;
using MiveRel.ClusterService.Plugins.VASA.Requests;
using MiveRel.ClusterService.Plugins.VASA.Responses;
using System.ServiceModel;

namespace MiveRel.ClusterService.Plugins.VASA
{
    /// <summary>
    /// The contract namespace qualifies the operation wrapper and parameter elements in the SOAP
    /// body, so it has to match what clients send and expect; changing it stops messages from
    /// existing callers from mapping onto these parameters.
    /// </summary>
    [ServiceContract(Namespace = "http://com.vmware.vim.vasa/2.0/xsd")]
    public interface IServiceVASA20
    {
        /// <summary>
        /// Every operation repeats one pattern: Action is the SOAP action value WCF dispatches on,
        /// XmlSerializerFormat makes the XmlSerializer rather than the DataContractSerializer read
        /// and write the bodies, and the return MessageParameter sets the element name the result
        /// is written under. Renaming the C# method alone does not change the wire contract, but
        /// changing any of these three values does.
        /// </summary>
        [OperationContract(Action = "urn:registerCACertificatesAndCRLs")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "registerCACertificatesAndCRLsResponse")]
        registerCACertificatesAndCRLsResponse registerCACertificatesAndCRLs(registerCACertificatesAndCRLsRequest request);


        [OperationContract(Action = "urn:refreshCACertificatesAndCRLs")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "refreshCACertificatesAndCRLsResponse")]
        refreshCACertificatesAndCRLsResponse refreshCACertificatesAndCRLs(refreshCACertificatesAndCRLsRequest request);


        /// <summary>
        /// Takes no input, so the request body carries only the empty operation wrapper; the string
        /// result is written as an element named return inside the reply, not as a response type.
        /// </summary>
        [OperationContract(Action = "urn:requestCSR")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "return")]
        string requestCSR();


        /// <summary>
        /// The two arguments are passed directly instead of through a request type, so WCF
        /// serializes them as child elements named after the parameters; renaming providerCert or
        /// forceApply changes the XML that clients must send. The method returns nothing, but
        /// because it is not one-way the caller still waits for an empty reply or a fault.
        /// </summary>
        [OperationContract(Action = "urn:registerCASignedProviderCertificate")]
        [XmlSerializerFormat]
        void registerCASignedProviderCertificate(
            string providerCert,
            bool forceApply
            );


        /// <summary>
        /// UsageContext comes from the Types20 namespace and is read as a parameter element named
        /// usageContext, so renaming the parameter changes the wire format; the VasaProviderInfo
        /// result goes out under an element named return.
        /// </summary>
        [OperationContract(Action = "urn:setContext")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "return")]
        VasaProviderInfo setContext(UsageContext usageContext);


        /// <summary>
        /// Returns nothing, yet the operation is still request-reply, so the caller only gets its
        /// reply after the implementation finishes, and an exception reaches the caller as a fault.
        /// </summary>
        [OperationContract(Action = "urn:setPEContext")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "setPEContextResponse")]
        void setPEContext(setPEContextRequest request);


        [OperationContract(Action = "urn:queryArrays")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "queryArraysResponse")]
        queryArraysResponse queryArrays(queryArraysRequest request);


        [OperationContract(Action = "urn:queryCatalog")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "queryCatalogResponse")]
        queryCatalogResponse queryCatalog(queryCatalogRequest request);


        [OperationContract(Action = "urn:queryAssociatedProcessorsForArray")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "queryAssociatedProcessorsForArrayResponse")]
        queryAssociatedProcessorsForArrayResponse queryAssociatedProcessorsForArray(queryAssociatedProcessorsForArrayRequest request);


        [OperationContract(Action = "urn:getAlarms")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "getAlarmsResponse")]
        getAlarmsResponse getAlarms(getAlarmsRequest request);


        [OperationContract(Action = "urn:getEvents")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "getEventsResponse")]
        getEventsResponse getEvents(getEventsRequest request);


        [OperationContract(Action = "urn:queryStorageProcessors")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "queryStorageProcessorsResponse")]
        queryStorageProcessorsResponse queryStorageProcessors(queryStorageProcessorsRequest request);


        [OperationContract(Action = "urn:queryAssociatedPortsForProcessor")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "queryAssociatedPortsForProcessorResponse")]
        queryAssociatedPortsForProcessorResponse queryAssociatedPortsForProcessor(queryAssociatedPortsForProcessorRequest request);


        [OperationContract(Action = "urn:queryStoragePorts")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "queryStoragePortsResponse")]
        queryStoragePortsResponse queryStoragePorts(queryStoragePortsRequest request);


        /// <summary>
        /// The result type is qualified with Requests, so the compiler takes it from that namespace
        /// regardless of the Responses using directive; changing the qualifier changes which class
        /// is serialized back to the caller.
        /// </summary>
        [OperationContract(Action = "urn:queryAssociatedLunsForPort")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "queryAssociatedLunsForPortResponse")]
        Requests.queryAssociatedLunsForPortResponse queryAssociatedLunsForPort(queryAssociatedLunsForPortRequest request);


        [OperationContract(Action = "urn:queryUniqueIdentifiersForLuns")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "queryUniqueIdentifiersForLunsResponse")]
        queryUniqueIdentifiersForLunsResponse queryUniqueIdentifiersForLuns(queryUniqueIdentifiersForLunsRequest request);


        [OperationContract(Action = "urn:queryStorageLuns")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "queryStorageLunsResponse")]
        queryStorageLunsResponse queryStorageLuns(queryStorageLunsRequest request);


        /// <summary>
        /// Like the other query operations, the request type's fields select what is returned, and
        /// the shape of the reply is defined entirely by the response class.
        /// </summary>
        [OperationContract(Action = "urn:queryAssociatedCapabilityForLun")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "queryAssociatedCapabilityForLun")]
        queryAssociatedCapabilityForLunResponse queryAssociatedCapabilityForLun(queryAssociatedCapabilityForLunRequest request);


        [OperationContract(Action = "urn:queryStorageContainerForArray")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "queryStorageContainerForArrayResponse")]
        queryStorageContainerForArrayResponse queryStorageContainerForArray(queryStorageContainerForArrayRequest request);


        [OperationContract(Action = "urn:queryStorageContainer")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "queryStorageContainerResponse")]
        queryStorageContainerResponse queryStorageContainer(queryStorageContainerRequest request);


        [OperationContract(Action = "urn:queryUniqueIdentifiersForEntity")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "queryUniqueIdentifiersForEntityResponse")]
        queryUniqueIdentifiersForEntityResponse queryUniqueIdentifiersForEntity(queryUniqueIdentifiersForEntityRequest request);


        [OperationContract(Action = "urn:queryStorageCapabilities")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "queryStorageCapabilitiesResponse")]
        queryStorageCapabilitiesResponse queryStorageCapabilities(queryStorageCapabilitiesRequest request);


        [OperationContract(Action = "urn:queryCapabilityMetadata")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "queryCapabilityMetadataResponse")]
        queryCapabilityMetadataResponse queryCapabilityMetadata(queryCapabilityMetadataRequest request);


        [OperationContract(Action = "urn:queryCapabilityProfile")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "queryCapabilityProfileResponse")]
        queryCapabilityProfileResponse queryCapabilityProfile(queryCapabilityProfileRequest request);


        [OperationContract(Action = "urn:queryDefaultProfileForStorageContainer")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "queryDefaultProfileForStorageContainerResponse")]
        queryDefaultProfileForStorageContainerResponse queryDefaultProfileForStorageContainer(queryDefaultProfileForStorageContainerRequest request);


        [OperationContract(Action = "urn:queryCapabilityProfileForResource")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "queryCapabilityProfileForResourceResponse")]
        queryCapabilityProfileForResourceResponse queryCapabilityProfileForResource(queryCapabilityProfileForResourceRequest request);


        [OperationContract(Action = "urn:spaceStatsForStorageContainer")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "spaceStatsForStorageContainerResponse")]
        spaceStatsForStorageContainerResponse spaceStatsForStorageContainer(spaceStatsForStorageContainerRequest request);


        [OperationContract(Action = "urn:spaceStatsForVirtualVolume")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "spaceStatsForVirtualVolumeResponse")]
        spaceStatsForVirtualVolumeResponse spaceStatsForVirtualVolume(spaceStatsForVirtualVolumeRequest request);


        /// <summary>
        /// Same explicit Requests qualification as queryAssociatedLunsForPort: the returned class
        /// is taken from the Requests namespace, not resolved through the Responses directive.
        /// </summary>
        [OperationContract(Action = "urn:bindVirtualVolume")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "bindVirtualVolumeResponse")]
        Requests.bindVirtualVolumeResponse bindVirtualVolume(bindVirtualVolumeRequest request);


        [OperationContract(Action = "urn:unbindVirtualVolume")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "unbindVirtualVolumeResponse")]
        unbindVirtualVolumeResponse unbindVirtualVolume(unbindVirtualVolumeRequest request);


        [OperationContract(Action = "urn:queryProtocolEndpointForArray")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "queryProtocolEndpointForArrayResponse")]
        queryProtocolEndpointForArrayResponse queryProtocolEndpointForArray(queryProtocolEndpointForArrayRequest request);


        [OperationContract(Action = "urn:queryProtocolEndpoint")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "queryProtocolEndpointResponse")]
        queryProtocolEndpointResponse queryProtocolEndpoint(queryProtocolEndpointRequest request);


        /// <summary>
        /// The request and response types are the whole contract for this call; fields added to
        /// them change the XML both sides exchange, so clients built against the old layout may not
        /// read new elements.
        /// </summary>
        [OperationContract(Action = "urn:setStorageContainerContext")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "setStorageContainerContextResponse")]
        setStorageContainerContextResponse setStorageContainerContext(setStorageContainerContextRequest request);


        [OperationContract(Action = "urn:queryVirtualVolume")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "queryVirtualVolumeResponse")]
        queryVirtualVolumeResponse queryVirtualVolume(queryVirtualVolumeRequest request);


        [OperationContract(Action = "urn:queryVirtualVolumeInfo")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "queryVirtualVolumeInfoResponse")]
        queryVirtualVolumeInfoResponse queryVirtualVolumeInfo(queryVirtualVolumeInfoRequest request);


        [OperationContract(Action = "urn:createVirtualVolume")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "createVirtualVolumeResponse")]
        createVirtualVolumeResponse createVirtualVolume(createVirtualVolumeRequest request);


        [OperationContract(Action = "urn:resizeVirtualVolume")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "resizeVirtualVolumeResponse")]
        resizeVirtualVolumeResponse resizeVirtualVolume(resizeVirtualVolumeRequest request);


        /// <summary>
        /// No response object is returned; success is signalled only by the empty reply, and any
        /// failure has to surface as a fault for the caller to see it.
        /// </summary>
        [OperationContract(Action = "urn:deleteVirtualVolume")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "deleteVirtualVolumeResponse")]
        void deleteVirtualVolume(deleteVirtualVolumeRequest request);


        /// <summary>
        /// Returns a getTaskUpdateResponse built by the implementation; the interface holds no task
        /// state, so whatever links this call to earlier operations is kept by the implementing
        /// class.
        /// </summary>
        [OperationContract(Action = "urn:getTaskUpdate")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "getTaskUpdateResponse")]
        getTaskUpdateResponse getTaskUpdate(getTaskUpdateRequest request);


        [OperationContract(Action = "urn:cancelTask")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "cancelTaskResponse")]
        cancelTaskResponse cancelTask(cancelTaskRequest request);
        

        /// <summary>
        /// Void but request-reply, like deleteVirtualVolume: the caller learns of success only from
        /// the empty reply and of failure only from a fault.
        /// </summary>
        [OperationContract(Action = "urn:updateVirtualVolumeMetaData")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "updateVirtualVolumeMetaDataResponse")]
        void updateVirtualVolumeMetaData(updateVirtualVolumeMetaDataRequest request);


        [OperationContract(Action = "urn:queryComplianceResult")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "queryComplianceResultResponse")]
        queryComplianceResultResponse queryComplianceResult(queryComplianceResultRequest request);


        [OperationContract(Action = "urn:prepareToSnapshotVirtualVolume")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "prepareToSnapshotVirtualVolumeResponse")]
        prepareToSnapshotVirtualVolumeResponse prepareToSnapshotVirtualVolume(prepareToSnapshotVirtualVolumeRequest request);


        /// <summary>
        /// Also qualified with Requests, so this response class is taken from the Requests
        /// namespace; keep the qualifier consistent with the class the implementation actually
        /// constructs.
        /// </summary>
        [OperationContract(Action = "urn:snapshotVirtualVolume")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "snapshotVirtualVolumeResponse")]
        Requests.snapshotVirtualVolumeResponse snapshotVirtualVolume(snapshotVirtualVolumeRequest request);


        [OperationContract(Action = "urn:revertVirtualVolume")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "revertVirtualVolumeResponse")]
        revertVirtualVolumeResponse revertVirtualVolume(revertVirtualVolumeRequest request);


        [OperationContract(Action = "urn:fastCloneVirtualVolume")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "fastCloneVirtualVolumeResponse")]
        fastCloneVirtualVolumeResponse fastCloneVirtualVolume(fastCloneVirtualVolumeRequest request);


        [OperationContract(Action = "urn:copyDiffsToVirtualVolume")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "copyDiffsToVirtualVolumeResponse")]
        copyDiffsToVirtualVolumeResponse copyDiffsToVirtualVolume(copyDiffsToVirtualVolumeRequest request);


        [OperationContract(Action = "urn:unsharedBitmapVirtualVolume")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "unsharedBitmapVirtualVolumeResponse")]
        unsharedBitmapVirtualVolumeResponse unsharedBitmapVirtualVolume(unsharedBitmapVirtualVolumeRequest request);


        [OperationContract(Action = "urn:unsharedChunksVirtualVolume")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "unsharedChunksVirtualVolumeResponse")]
        unsharedChunksVirtualVolumeResponse unsharedChunksVirtualVolume(unsharedChunksVirtualVolumeRequest request);


        /// <summary>
        /// The signature is synchronous, so WCF sends the SOAP reply only when the implementing
        /// method returns; any long work inside it keeps the caller's request open for that whole
        /// time.
        /// </summary>
        [OperationContract(Action = "urn:cloneVirtualVolume")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "cloneVirtualVolumeResponse")]
        cloneVirtualVolumeResponse cloneVirtualVolume(cloneVirtualVolumeRequest request);
    }
}
