/*
 * Implements the IServiceVASA20 WCF contract as a storage provider that answers from fixed
 * in-memory data. Static fields describe one array, one processor, two ports, one LUN, one storage
 * container and one protocol endpoint. The query methods return these objects, or association
 * records that link them through their uniqueIdentifier strings. Virtual volumes are the mutable
 * part: createVirtualVolume adds an entry to _vvolInfoList and a running task to _taskList,
 * getTaskUpdate completes and drops that task, and the bind, space, query, metadata and delete
 * methods work on _vvolInfoList by vvolId. Both dictionaries are static, so every service instance
 * shares them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using MiveRel.ClusterService.Plugins.VASA.Requests;
using MiveRel.ClusterService.Plugins.VASA.Responses;
using MiveRel.ClusterService.Plugins.VASA.Types20;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;


using Exception = MiveRel.ClusterService.Plugins.VASA.Types20.Exception;


namespace MiveRel.ClusterService.Plugins.VASA
{
    /// <summary>
    /// ServiceBehavior's Namespace sets the XML namespace WCF publishes for this service's
    /// messages, so changing it changes what goes on the wire. XmlInclude lets XmlSerializer
    /// recognise the Types20 Exception type where a base type is declared. Inside this file the
    /// bare name Exception means that Types20 type, through the using alias above, and not
    /// System.Exception.
    /// </summary>
    [ServiceBehavior(Namespace = "http://com.vmware.vim.vasa/2.0/xsd")]
    [XmlInclude(typeof (Plugins.VASA.Types20.Exception))]
    public class ServiceVASA20MiveRel : IServiceVASA20
    {
        #region

        //"Mocks"

        private static bool _alarmsSent = true;

        /// <summary>
        /// Gates getEvents the same way _alarmsSent gates getAlarms. The canned list is returned
        /// only while the flag is false, and returning it sets the flag to true, so later calls get
        /// an empty response. Both flags are static, so this one-shot behaviour is shared by every
        /// service instance and lasts for the life of the process unless the flag is set back to
        /// false.
        /// </summary>
        private static bool _eventsSent = true;

        /// <summary>
        /// Tasks created by createVirtualVolume, keyed by taskId. getTaskUpdate looks tasks up here
        /// and removes a task once it reports it in the Success or Error state. Each finished task
        /// is therefore reported once, and a later query for the same id finds nothing.
        /// </summary>
        private static readonly Dictionary<string, TaskInfo> _taskList = new Dictionary<string, TaskInfo>();

        /// <summary>
        /// Every virtual volume the provider knows, keyed by vvolId. createVirtualVolume is the
        /// only method that adds entries and deleteVirtualVolume the only one that removes them.
        /// spaceStatsForVirtualVolume, bindVirtualVolume, queryVirtualVolumeInfo and
        /// updateVirtualVolumeMetaData raise FaultException&lt;NotFound&gt; for an id that is not
        /// here.
        /// </summary>
        private static readonly Dictionary<string, VirtualVolumeInfo> _vvolInfoList =
            new Dictionary<string, VirtualVolumeInfo>();

        /// <summary>
        /// For each volume type, three strings read by position. Index 0 is the prefix of the id
        /// that createVirtualVolume builds, index 1 becomes vvolSecondaryId in bindVirtualVolume,
        /// and index 2 is parsed as a 64-bit logical size by bindVirtualVolume and
        /// spaceStatsForVirtualVolume. Only Config, Swap and Data have entries, and
        /// createVirtualVolume rejects any other type with a StorageFault, which is why the later
        /// lookups index this table without a check. Reordering array elements would silently swap
        /// identifiers and sizes.
        /// </summary>
        private static readonly Dictionary<VirtualVolumeTypeEnum, string[]> _miverelDeviceIdList =
            new Dictionary<VirtualVolumeTypeEnum, string[]>
            {
                {
                    VirtualVolumeTypeEnum.Config,
                    new[] {"naa.60002AC0000000000200528600003D8A", "0xD20000010000", "4096"}
                },
                {
                    VirtualVolumeTypeEnum.Swap,
                    new[] {"naa.60002AC0000000000200528600003D8B", "0xD20000020000", "2048"}
                },
                {
                    VirtualVolumeTypeEnum.Data,
                    new[] {"naa.60002AC0000000000200528600003D8C", "0xD20000030000", "4096"}
                }
            };

        /// <summary>
        /// Namespace descriptor placed in the single CapabilitySchema that queryCapabilityMetadata
        /// returns. Its namespace string is the same one used in every CapabilityId of that schema
        /// and in _providerInfo.defaultNamespace.
        /// </summary>
        private static NamespaceInfo _spbmNamespaceInfo = new NamespaceInfo
        {
            @namespace = "com.miverel.vsan.vasaprovider",
            version = "1.0"
        };

        /// <summary>
        /// Vendor description for that same schema. Unlike the surrounding fields it is an instance
        /// field, so each service instance builds its own VendorInfo when it is constructed;
        /// queryCapabilityMetadata places it in the schema as vendorInfo.
        /// </summary>
        private VendorInfo _spbmVendorInfo = new VendorInfo
        {
            info = new ExtendedElementDescription
            {
                key = "com.miverel.vsan.vasaprovider.capabilityobjectschema.vendorInfo.info.vvol",
                label = "MiveRel VVOL Defined Capabilities",
                messageCatalogKeyPrefix = "com.miverel.vsan.vasaprovider.capabilityobjectschema.vendorInfo.info.vvol",
                summary = "Capabilities defined by MiveRel - for details see the Storage Profiles 2.0 Specifications"
            },
            vendorUuid = "MiveRel"
        };

        /// <summary>
        /// Referenced from _providerInfo's supportedVendorModel. C# runs static field initializers
        /// in textual order, so this field must stay declared above _providerInfo; declared below
        /// it, the array would capture null. The same ordering rule ties _arrayUniqueNumber,
        /// _storageArray and the name, device, container and endpoint string fields to the objects
        /// declared after them.
        /// </summary>
        private static VendorModel _vendorModel = new VendorModel
        {
            modelId = "VVOLS PE",
            vendorId = "MIVEREL"
        };

        /// <summary>
        /// Template VasaProviderInfo used by setContext and registerCACertificatesAndCRLs. Both
        /// call Clone and set sessionId on the returned object rather than on this field, so the
        /// "0" here is only a starting value. The 300-second session timeout,
        /// needsExplicitActivation = false and the single supported profile are sent to the client
        /// as they stand.
        /// </summary>
        private static VasaProviderInfo _providerInfo = new VasaProviderInfo
        {
            defaultNamespace = "com.miverel.vsan.vasaprovider",
            defaultSessionTimeoutInSeconds = 300,
            name = "MiveRel vSAN VASA Provider",
            needsExplicitActivation = false,
            retainVasaProviderCertificate = false,
            sessionId = "0",
            supportedVendorModel = new[] {_vendorModel},
            supportedProfile = new[] {"ProfileBasedManagementProfile"},
            uid = "8506d465-d992-4c75-bb10-1e5089d0c349",
            vasaApiVersion = 2.0M,
            vasaProviderVersion = "2.1.3"
        };

        //array info
        private static string _arrayUniqueNumber = "1000000";
        /// <summary>
        /// Used only to build _storageProcessor1's uniqueIdentifier; with _arrayUniqueNumber
        /// "1000000" that identifier becomes "1000000:node:altname1-0".
        /// </summary>
        private static string _arrayAlternateName1 = "altname1";

        /// <summary>
        /// The single array returned by queryArrays. Its uniqueIdentifier is _arrayUniqueNumber,
        /// which also prefixes the processor, port and LUN identifiers, the capability schema id
        /// and each task id, so changing that number changes all of them together. supportedBlock
        /// holds BlockEnum.FC.ToString(), the member name "FC". _storageProcessor1 reads
        /// alternateName[0] during type initialisation, so this array must keep at least one
        /// alternate name.
        /// </summary>
        private static StorageArray _storageArray = new StorageArray
        {
            uniqueIdentifier = _arrayUniqueNumber,
            alternateName = new[] {"MiveRel Virtual SAN", "vSAN", "MiveRel Virtual Volumes"},
            arrayName = "MIVEREL_VSAN",
            firmware = "8.0.2",
            modelId = "MiveRel",
            priority = 0,
            prioritySpecified = true,
            supportedBlock = new[] {BlockEnum.FC.ToString()},
            supportedProfile =
                new[]
                {
                    "VirtualVolumeProfile",
                    "ProfileBasedManagementProfile",
                    "StorageObjectProfile",
                    "VirtualMetroStorageClusterProfile",
                    "StatisticsProfile",
                    "BlockDeviceProfile",
                    "CapabilityProfile"
                },
            vendorId = "MiveRel"
        };

        /// <summary>
        /// The only storage processor. The second entry of spIdentifier is the array's first
        /// alternate name plus "-0", read from _storageArray during type initialisation, which is
        /// why this field follows _storageArray. queryStorageProcessors returns it, and both
        /// processor association queries use its uniqueIdentifier.
        /// </summary>
        private static StorageProcessor _storageProcessor1 = new StorageProcessor
        {
            uniqueIdentifier = _arrayUniqueNumber + ":node:" + _arrayAlternateName1 + "-0",
            spIdentifier = new[] {"node 0", _storageArray.alternateName[0] + "-0"}
        };

        /// <summary>
        /// Port name appended after ":fcp:", giving the port identifier
        /// "1000000:fcp:AAAAAAAAAAAAA111".
        /// </summary>
        private static string _storagePort1_Name = "AAAAAAAAAAAAA111";

        /// <summary>
        /// First port. Its uniqueIdentifier appears both in queryAssociatedPortsForProcessor and in
        /// queryAssociatedLunsForPort, so it is the port the LUN is associated with. portType is
        /// the enum name "FC", while iscsiIdentifier carries an iqn-style string.
        /// </summary>
        private static StoragePort _storagePort1 = new StoragePort
        {
            uniqueIdentifier = _arrayUniqueNumber + ":fcp:" + _storagePort1_Name,
            alternateName = new[] {"{0 1 0}"},
            portType = BlockEnum.FC.ToString(),
            iscsiIdentifier = "iqn.2008-08.com.mellavan:vvols2"
        };

        /// <summary>
        /// Port name for the second port, giving "1000000:fcp:AAAAAAAAAAAAA222".
        /// </summary>
        private static string _storagePort2_Name = "AAAAAAAAAAAAA222";

        /// <summary>
        /// Second port, built the same way as the first. It is associated with the processor, but
        /// no LUN association names it.
        /// </summary>
        private static StoragePort _storagePort2 = new StoragePort
        {
            uniqueIdentifier = _arrayUniqueNumber + ":fcp:" + _storagePort2_Name,
            alternateName = new[] {"{0 1 1}"},
            portType = BlockEnum.FC.ToString(),
            iscsiIdentifier = "iqn.2008-08.com.mellavan:simple-target"
        };

        /// <summary>
        /// This string is used three times in _torageLun1: after ":vv:" in the uniqueIdentifier, as
        /// the first alternate identifier, and after "naa." in esxLunIdentifier.
        /// </summary>
        private static string _device1_EUI64 = "72f7bf86a48ea59a";
        /// <summary>
        /// Serves as both the LUN's displayName and its third alternate identifier.
        /// </summary>
        private static string _device1_InternalName = "ImageFile1";
        /// <summary>
        /// Second alternate identifier of the LUN.
        /// </summary>
        private static string _device1_InternalId = "249";

        /// <summary>
        /// The single LUN. queryStorageLuns returns it, and queryUniqueIdentifiersForLuns,
        /// queryAssociatedLunsForPort and queryAssociatedCapabilityForLun refer to it by
        /// uniqueIdentifier, which works out to "1000000:vv:72f7bf86a48ea59a". With capacityInMB
        /// 5120 and usedSpaceInMB 563, the reported unused space is 4557 MB. thinProvisioningStatus
        /// is the literal "Green".
        /// </summary>
        private static StorageLun _torageLun1 = new StorageLun
        {
            uniqueIdentifier = _arrayUniqueNumber + ":vv:" + _device1_EUI64,
            alternateIdentifier = new[] {_device1_EUI64, _device1_InternalId, _device1_InternalName},
            capacityInMB = 5120,
            displayName = _device1_InternalName,
            drsManagementPermitted = true,
            esxLunIdentifier = "naa." + _device1_EUI64,
            thinProvisioned = true,
            thinProvisioningStatus = "Green",
            usedSpaceInMB = 563,
            backingConfig = new BackingConfig
            {
                autoTieringEnabled = true,
                deduplicationEfficiency = 139989594346688,
                performanceOptimizationInterval = 139989594346792
            }
        };


        /// <summary>
        /// Container id. spaceStatsForStorageContainer compares request.containerId against it, and
        /// every association from queryCapabilityProfileForResource uses it as resourceId.
        /// </summary>
        private static string _storageContainerUniqueIdentifier = "704c37ba-dbc4-4380-92d0-cb716ec5bfe7";

        /// <summary>
        /// The one storage container. queryStorageContainer returns the object and
        /// queryStorageContainerForArray returns only its id. protocolEndPointType is the enum name
        /// "ISCSI", the same type the protocol endpoint and the handles from bindVirtualVolume
        /// carry.
        /// </summary>
        private static StorageContainer _storageContainer = new StorageContainer
        {
            uniqueIdentifier = _storageContainerUniqueIdentifier,
            maxVvolSizeMB = 2097152,
            name = "iSCSIvVol",
            protocolEndPointType = ProtocolEndpointTypeEnum.ISCSI.ToString()
        };

        /// <summary>
        /// Gives the endpoint id "eui.6bfd607ebcb70000", used both as its uniqueIdentifier and as
        /// its in-band lunId.
        /// </summary>
        private static string _protocolEndpoint_EUI64 = "6bfd607ebcb70000";

        /// <summary>
        /// The only protocol endpoint. bindVirtualVolume copies its uniqueIdentifier into every
        /// handle's peInBandId.lunId, so all bound volumes are presented behind this endpoint.
        /// queryProtocolEndpointForArray returns its id and queryProtocolEndpoint returns the
        /// object itself.
        /// </summary>
        private static ProtocolEndpoint _protocolEndpoint = new ProtocolEndpoint
        {
            uniqueIdentifier = "eui." + _protocolEndpoint_EUI64,
            authType = ProtocolEndpointAuthEnum.None.ToString(),
            inBandBindCapability = "None",
            inBandId = new ProtocolEndpointInbandId
            {
                lunId = "eui." + _protocolEndpoint_EUI64,
                protocolEndpointType = ProtocolEndpointTypeEnum.ISCSI.ToString()
            }
        };

        #endregion

        #region Helper functions

        /// <summary>
        /// Looks up one cookie in the current request's Cookie header, and needs a live
        /// WebOperationContext. The header is split on ';', each part is trimmed and split on '=',
        /// and the first part whose name equals cookieKey exactly (ordinal, case-sensitive) wins.
        /// For "a=1; VASASESSIONID=abc" and key "VASASESSIONID", the result is "abc". If no part
        /// matches, KeyNotFoundException is thrown rather than an empty string returned.
        /// </summary>
        private string GetCookieValue(string cookieKey)
        {
            string cookieHeader = null;

            // Outside a WCF web operation Current is null, and the method throws IOException
            // instead of reading headers.
            if (WebOperationContext.Current != null)
            {
                cookieHeader = WebOperationContext.Current.IncomingRequest.Headers[HttpRequestHeader.Cookie];
            }
            else
            {
                throw new IOException("Failed to get current WebOperationContext. Pointer to it is null.");
            }

            var cookies = cookieHeader.Split(';');
            string cookieValue = string.Empty;
            bool Found = false;
            foreach (var cookie in cookies)
            {
                var keys = cookie.Trim().Split('=');
                // The loop breaks on the first match, so when a name appears twice the earlier
                // cookie in the header wins.
                if (keys[0] == cookieKey)
                {
                    cookieValue = keys[1];
                    Found = true;
                    break;
                }
            }

            // Success is signalled by Found and not by a non-empty value, so a cookie sent as
            // "key=" returns an empty string instead of throwing.
            if (!Found)
            {
                throw new KeyNotFoundException(string.Format("Unable to find cookie value for cookie key '{0}'",
                    cookieKey));
            }

            return cookieValue;
        }

        /// <summary>
        /// Adds a cookie to the response's Set-Cookie header. An existing value is kept and the new
        /// cookie is appended after a CR LF, so two calls in one response give "a=1\r\nb=2" rather
        /// than the second overwriting the first. WebOperationContext.Current is used without a
        /// null check, so this may only run inside a web operation.
        /// </summary>
        private void SetCookie(string cookie)
        {
            var oldCookie = WebOperationContext.Current.OutgoingResponse.Headers[HttpResponseHeader.SetCookie];
            if (!string.IsNullOrEmpty(oldCookie))
            {
                WebOperationContext.Current.OutgoingResponse.Headers[HttpResponseHeader.SetCookie] = oldCookie + "\r\n" +
                                                                                                     cookie;
            }
            else
            {
                WebOperationContext.Current.OutgoingResponse.Headers[HttpResponseHeader.SetCookie] = cookie;
            }
        }

        /// <summary>
        /// Returns the name of the method that called it: frame 0 of the new StackTrace is this
        /// method and frame 1 is its caller. NoInlining keeps this method as a frame of its own; if
        /// the JIT inlined it, frame 1 would be the caller's caller. createVirtualVolume stores the
        /// result as the task name and getTaskUpdate matches the literal "createVirtualVolume", so
        /// renaming either method stops create tasks from completing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetCurrentMethod()
        {
            return new StackTrace().GetFrame(1).GetMethod().Name;
        }

        #endregion

        #region registerOrRefreshCACertificatesAndCRLs

        /// <summary>
        /// Answers certificate registration with the object Clone returns from _providerInfo, with
        /// its sessionId set to "0". The request content is not examined.
        /// </summary>
        public registerCACertificatesAndCRLsResponse registerCACertificatesAndCRLs(
            registerCACertificatesAndCRLsRequest request)
        {
            var pri = _providerInfo.Clone();
            pri.sessionId = "0";

            return new registerCACertificatesAndCRLsResponse(pri);
        }

        /// <summary>
        /// Accepts any refresh request and returns an empty response object.
        /// </summary>
        public refreshCACertificatesAndCRLsResponse refreshCACertificatesAndCRLs(
            refreshCACertificatesAndCRLsRequest request)
        {
            return new refreshCACertificatesAndCRLsResponse();
        }

        #endregion

        #region CertificateOperation AS

        public string requestCSR()
        {
            return "[dummy]";
        }

        public void registerCASignedProviderCertificate(string providerCert, bool forceApply)
        {
        }

        #endregion

        #region setContext AS

        /// <summary>
        /// Starts a session. A new GUID becomes the session id, is set on the object Clone returns
        /// from _providerInfo, and is sent to the client as the cookie VASASESSIONID=&lt;guid&gt;
        /// through SetCookie. The usage context is not read, and every call produces a different
        /// id.
        /// </summary>
        public VasaProviderInfo setContext(UsageContext usageContext)
        {
            var sessionKey = Guid.NewGuid().ToString();
            var pri = _providerInfo.Clone();
            pri.sessionId = sessionKey;

            // Guid.ToString() gives the hyphenated 36-character form, so the header value is
            // "VASASESSIONID=" followed by that string.
            var cookie = string.Format("{0}={1}", "VASASESSIONID", sessionKey);
            // SetCookie appends to a Set-Cookie value already present in this response instead of
            // replacing it.
            SetCookie(cookie);

            return pri;
        }

        #endregion

        #region queryArrays

        /// <summary>
        /// Returns the one static array whatever the request holds.
        /// </summary>
        public queryArraysResponse queryArrays(queryArraysRequest request)
        {
            return new queryArraysResponse(new[] {_storageArray});
        }

        #endregion

        #region queryCatalog

        /// <summary>
        /// Builds four message catalogs, Fault, Event, Alarm and Policy, that differ only in
        /// catalogName and catalogUri; locale "en", module name and version are the same for all.
        /// New objects, including the parsed lastModified values, are created on every call, and
        /// the request is not read.
        /// </summary>
        public queryCatalogResponse queryCatalog(queryCatalogRequest request)
        {
            // FAULT CATALOG
            var fault = new MessageCatalog
            {
                catalogName = "Fault",
                catalogUri = "/locale/en/fault.vmsg",
                catalogVersion = "2.1.3",
                lastModified = DateTime.Parse("2015-07-30T15:02:09.883Z"),
                locale = "en",
                moduleName = "MiveRel vSAN VASA Provider"
            };

            // EVENT CATALOG
            var _event = new MessageCatalog
            {
                catalogName = "Event",
                catalogUri = "/locale/en/event.vmsg",
                catalogVersion = "2.1.3",
                lastModified = DateTime.Parse("2015-07-30T15:02:09.883Z"),
                locale = "en",
                moduleName = "MiveRel vSAN VASA Provider"
            };

            // ALARM CATALOG
            var alarm = new MessageCatalog
            {
                catalogName = "Alarm",
                catalogUri = "/locale/en/alarm.vmsg",
                catalogVersion = "2.1.3",
                lastModified = DateTime.Parse("2015-07-30T15:02:09.883Z"),
                locale = "en",
                moduleName = "MiveRel vSAN VASA Provider"
            };

            //Policy CATALOG
            var policy = new MessageCatalog
            {
                catalogName = "Policy",
                catalogUri = "/locale/en/policy.vmsg",
                catalogVersion = "2.1.3",
                lastModified = DateTime.Parse("2015-07-30T15:02:09.883Z"),
                locale = "en",
                moduleName = "MiveRel vSAN VASA Provider"
            };

            // The client receives the catalogs in this array order: Fault, Event, Alarm, Policy.
            return
                new queryCatalogResponse(new[]
                {
                    fault,
                    _event,
                    alarm,
                    policy
                });
        }

        #endregion

        #region queryAssociatedProcessorsForArray

        public queryAssociatedProcessorsForArrayResponse queryAssociatedProcessorsForArray(
            queryAssociatedProcessorsForArrayRequest request)
        {
            // One association record, with the array's id in entityId and the processor's in
            // associatedId. It reads array "1000000" to processor "1000000:node:altname1-0". The
            // request is not read, so every call gets this same record.
            var x = new[]
            {
                new VasaAssociationObject
                {
                    associatedId = new[] {new BaseStorageEntity(_storageProcessor1.uniqueIdentifier)},
                    entityId = new[] {new BaseStorageEntity(_storageArray.uniqueIdentifier)}
                }
            };


            return new queryAssociatedProcessorsForArrayResponse(x);
        }

        #endregion

        #region getAlarms AS

        /// <summary>
        /// Returns the canned alarm at most once per time _alarmsSent is false; every other call
        /// gets the parameterless getAlarmsResponse.
        /// </summary>
        public getAlarmsResponse getAlarms(getAlarmsRequest request)
        {
            // The flag is static, so the check and the reset below apply to all service instances
            // together.
            if (_alarmsSent == false)
            {
                var y = new[]
                {
                    new StorageAlarm
                    {
                        alarmId = 0,
                        alarmType = "SpaceCapacity",
                        messageId = "InServAlert270011",
                        objectId = "15738:array:15738",
                        objectType = "StorageArray",
                        parameterList =
                            new[]
                            {
                                new NameValuePair
                                {
                                    // The alarm text travels as a single name/value pair named
                                    // InServAlertMsg; the client receives the string exactly as
                                    // written here.
                                    parameterName = "InServAlertMsg",
                                    parameterValue = "{StorageArray:15738:array:15738}-Total FC raw space usage at 4171G (above 95% of total 4352G)"
                                }
                            },
                        status = "Yellow"
                    }
                };

                // Setting the flag before returning makes the alarm one-shot: the next call falls
                // through to the empty response.
                _alarmsSent = true;
                return new getAlarmsResponse(y);
            }
            return new getAlarmsResponse();
        }

        #endregion

        #region getEvents AS

        /// <summary>
        /// Same one-shot pattern as getAlarms, keyed on _eventsSent. Two events are returned once,
        /// and every later call gets an empty getEventsResponse.
        /// </summary>
        public getEventsResponse getEvents(getEventsRequest request)
        {
            if (_eventsSent == false)
            {
                var y = new[]
                {
                    new StorageEvent
                    {
                        // Both events are identical apart from eventId 0 and 1, so a client that
                        // keys events by id sees two distinct entries.
                        eventConfigType = "Update",
                        eventId = 0,
                        eventObjType = "CapabilityProfile",
                        eventTimeStamp = DateTime.Parse("2015-08-03T13:42:49.268Z"),
                        eventType = "Policy",
                        messageId = "InServEvent10000012",
                        objectId = "15738:cpg:0",
                        parameterList =
                            new[]
                            {
                                new NameValuePair
                                {
                                    parameterName = "InServEventMsg",
                                    parameterValue =
                                        "{CapabilityProfile:15738:cpg:0}-CPG 0(FC_r1) modified"
                                }
                            }
                    },
                    new StorageEvent
                    {
                        eventConfigType = "Update",
                        eventId = 1,
                        eventObjType = "CapabilityProfile",
                        eventTimeStamp = DateTime.Parse("2015-08-03T13:42:49.268Z"),
                        eventType = "Policy",
                        messageId = "InServEvent10000012",
                        objectId = "15738:cpg:0",
                        parameterList =
                            new[]
                            {
                                new NameValuePair
                                {
                                    parameterName = "InServEventMsg",
                                    parameterValue =
                                        "{CapabilityProfile:15738:cpg:0}-CPG 0(FC_r1) modified"
                                }
                            }
                    }
                };

                // Reset before returning, so the list goes out once per time the flag is false.
                _eventsSent = true;
                return new getEventsResponse(y);
            }
            return new getEventsResponse();
        }

        #endregion

        #region queryStorageProcessors

        public queryStorageProcessorsResponse queryStorageProcessors(queryStorageProcessorsRequest request)
        {
            // Returns the one processor whatever the request holds.
            return new queryStorageProcessorsResponse(new[] {_storageProcessor1});
        }

        #endregion

        #region queryAssociatedPortsForProcessor

        public queryAssociatedPortsForProcessorResponse queryAssociatedPortsForProcessor(
            queryAssociatedPortsForProcessorRequest request)
        {
            // One record maps the processor to both ports. associatedId lists port 1 then port 2,
            // the same order that queryStoragePorts returns them in.
            var assoc = new[]
            {
                new VasaAssociationObject
                {
                    associatedId =
                        new[]
                        {
                            new BaseStorageEntity(_storagePort1.uniqueIdentifier),
                            new BaseStorageEntity(_storagePort2.uniqueIdentifier)
                        },
                    entityId = new[] {new BaseStorageEntity(_storageProcessor1.uniqueIdentifier)}
                }
            };


            return new queryAssociatedPortsForProcessorResponse(assoc);
        }

        #endregion

        #region queryStoragePortsResponse

        public queryStoragePortsResponse queryStoragePorts(queryStoragePortsRequest request)
        {
            // Both ports in declaration order; the request is not read.
            return new queryStoragePortsResponse(new[] {_storagePort1, _storagePort2});
        }

        #endregion

        #region queryAssociatedLunsForPort

        public queryAssociatedLunsForPortResponse queryAssociatedLunsForPort(queryAssociatedLunsForPortRequest request)
        {
            // Only port 1 is linked to the LUN. The request is not read, so a query that names
            // port 2 gets this same record back.
            var x = new[]
            {
                new VasaAssociationObject
                {
                    associatedId = new[] {new BaseStorageEntity(_torageLun1.uniqueIdentifier)},
                    entityId = new[] {new BaseStorageEntity(_storagePort1.uniqueIdentifier)}
                }
            };

            return new queryAssociatedLunsForPortResponse(x);
        }

        #endregion

        #region queryUniqueIdentifiersForLunsResponse

        public queryUniqueIdentifiersForLunsResponse queryUniqueIdentifiersForLuns(
            queryUniqueIdentifiersForLunsRequest request)
        {
            // Returns the LUN id as a bare string, "1000000:vv:72f7bf86a48ea59a", not the LUN
            // object; queryStorageLuns supplies the object.
            return new queryUniqueIdentifiersForLunsResponse(new[] {_torageLun1.uniqueIdentifier});
        }

        #endregion

        #region queryStorageLunsResponse

        public queryStorageLunsResponse queryStorageLuns(queryStorageLunsRequest request)
        {
            // The single LUN, whatever the request holds.
            return new queryStorageLunsResponse(new[] {_torageLun1});
        }

        #endregion

        #region queryAssociatedCapabilityForLun

        public queryAssociatedCapabilityForLunResponse queryAssociatedCapabilityForLun(
            queryAssociatedCapabilityForLunRequest request)
        {
            var x = new[]
            {
                new VasaAssociationObject
                {
                    // The LUN is tied to the capability identifier "FullBaseSSDR0RC", one of the
                    // ids that queryUniqueIdentifiersForEntity lists.
                    associatedId = new[] {new BaseStorageEntity("FullBaseSSDR0RC")},
                    entityId = new[] {new BaseStorageEntity(_torageLun1.uniqueIdentifier)}
                }
            };

            return new queryAssociatedCapabilityForLunResponse(x);
        }

        #endregion

        #region queryStorageContainerForArray

        public queryStorageContainerForArrayResponse queryStorageContainerForArray(
            queryStorageContainerForArrayRequest request)
        {
            // Only the container's id goes back here; queryStorageContainer returns the full
            // object.
            return new queryStorageContainerForArrayResponse(new[] {_storageContainer.uniqueIdentifier});
        }

        #endregion

        #region queryStorageContainer

        public queryStorageContainerResponse queryStorageContainer(queryStorageContainerRequest request)
        {
            // Returns the one container object; the requested ids are not read.
            return new queryStorageContainerResponse(new[] {_storageContainer});
        }

        #endregion

        #region queryUniqueIdentifiersForEntity

        public queryUniqueIdentifiersForEntityResponse queryUniqueIdentifiersForEntity(
            queryUniqueIdentifiersForEntityRequest request)
        {
            // Returns 96 fixed capability identifiers, and the request is not read. They follow
            // one pattern: a prefix ThinVCpy, ThinBase or FullBase, then a drive code Mx, SSD, NL
            // or FC, then R6, R5, R1 or R0, then RC or NoRC, giving 3 × 4 × 4 × 2 = 96. The detail
            // texts in queryStorageCapabilities spell out the Thin ones, e.g. ThinVCpyMxR6RC is
            // "Thin Provisioned, Virtual Copy, Mixed Drive, RAID6, Remote Protected".
            return new queryUniqueIdentifiersForEntityResponse(new[]
            {
                "ThinVCpyMxR6NoRC",
                "ThinVCpyMxR6RC",
                "ThinVCpyMxR5NoRC",
                "ThinVCpyMxR5RC",
                "ThinVCpyMxR1NoRC",
                "ThinVCpyMxR1RC",
                "ThinVCpyMxR0NoRC",
                "ThinVCpyMxR0RC",
                "ThinVCpySSDR6NoRC",
                "ThinVCpySSDR6RC",
                "ThinVCpySSDR5NoRC",
                "ThinVCpySSDR5RC",
                "ThinVCpySSDR1NoRC",
                "ThinVCpySSDR1RC",
                "ThinVCpySSDR0NoRC",
                "ThinVCpySSDR0RC",
                "ThinVCpyNLR6NoRC",
                "ThinVCpyNLR6RC",
                "ThinVCpyNLR5NoRC",
                "ThinVCpyNLR5RC",
                "ThinVCpyNLR1NoRC",
                "ThinVCpyNLR1RC",
                "ThinVCpyNLR0NoRC",
                "ThinVCpyNLR0RC",
                "ThinVCpyFCR6NoRC",
                "ThinVCpyFCR6RC",
                "ThinVCpyFCR5NoRC",
                "ThinVCpyFCR5RC",
                "ThinVCpyFCR1NoRC",
                "ThinVCpyFCR1RC",
                "ThinVCpyFCR0NoRC",
                "ThinVCpyFCR0RC",
                "ThinBaseMxR6NoRC",
                "ThinBaseMxR6RC",
                "ThinBaseMxR5NoRC",
                "ThinBaseMxR5RC",
                "ThinBaseMxR1NoRC",
                "ThinBaseMxR1RC",
                "ThinBaseMxR0NoRC",
                "ThinBaseMxR0RC",
                "ThinBaseSSDR6NoRC",
                "ThinBaseSSDR6RC",
                "ThinBaseSSDR5NoRC",
                "ThinBaseSSDR5RC",
                "ThinBaseSSDR1NoRC",
                "ThinBaseSSDR1RC",
                "ThinBaseSSDR0NoRC",
                "ThinBaseSSDR0RC",
                "ThinBaseNLR6NoRC",
                "ThinBaseNLR6RC",
                "ThinBaseNLR5NoRC",
                "ThinBaseNLR5RC",
                "ThinBaseNLR1NoRC",
                "ThinBaseNLR1RC",
                "ThinBaseNLR0NoRC",
                "ThinBaseNLR0RC",
                "ThinBaseFCR6NoRC",
                "ThinBaseFCR6RC",
                "ThinBaseFCR5NoRC",
                "ThinBaseFCR5RC",
                "ThinBaseFCR1NoRC",
                "ThinBaseFCR1RC",
                "ThinBaseFCR0NoRC",
                "ThinBaseFCR0RC",
                "FullBaseMxR6NoRC",
                "FullBaseMxR6RC",
                "FullBaseMxR5NoRC",
                "FullBaseMxR5RC",
                "FullBaseMxR1NoRC",
                "FullBaseMxR1RC",
                "FullBaseMxR0NoRC",
                "FullBaseMxR0RC",
                "FullBaseSSDR6NoRC",
                "FullBaseSSDR6RC",
                "FullBaseSSDR5NoRC",
                "FullBaseSSDR5RC",
                "FullBaseSSDR1NoRC",
                "FullBaseSSDR1RC",
                "FullBaseSSDR0NoRC",
                "FullBaseSSDR0RC",
                "FullBaseNLR6NoRC",
                "FullBaseNLR6RC",
                "FullBaseNLR5NoRC",
                "FullBaseNLR5RC",
                "FullBaseNLR1NoRC",
                "FullBaseNLR1RC",
                "FullBaseNLR0NoRC",
                "FullBaseNLR0RC",
                "FullBaseFCR6NoRC",
                "FullBaseFCR6RC",
                "FullBaseFCR5NoRC",
                "FullBaseFCR5RC",
                "FullBaseFCR1NoRC",
                "FullBaseFCR1RC",
                "FullBaseFCR0NoRC",
                "FullBaseFCR0RC"
            });
        }

        #region queryStorageCapabilities

        public queryStorageCapabilitiesResponse queryStorageCapabilities(queryStorageCapabilitiesRequest request)
        {
            // Returns 57 capabilities: all 32 ThinVCpy combinations, the 24 ThinBase ones for Mx,
            // SSD and NL drives, and ThinBaseFCR6NoRC. In each, uniqueIdentifier and
            // capabilityName are the same string and capabilityDetail is the readable form. A new
            // array is built on every call and the request is not read.
            return new queryStorageCapabilitiesResponse(new[]
            {
                new StorageCapability {uniqueIdentifier = "ThinVCpyMxR6NoRC", capabilityDetail = "Thin Provisioned, Virtual Copy, Mixed Drive, RAID6,", capabilityName="ThinVCpyMxR6NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpyMxR6RC", capabilityDetail = "Thin Provisioned, Virtual Copy, Mixed Drive, RAID6, Remote Protected", capabilityName = "ThinVCpyMxR6RC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpyMxR5NoRC", capabilityDetail = "Thin Provisioned, Virtual Copy, Mixed Drive, RAID5,", capabilityName = "ThinVCpyMxR5NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpyMxR5RC", capabilityDetail = "Thin Provisioned, Virtual Copy, Mixed Drive, RAID5, Remote Protected", capabilityName = "ThinVCpyMxR5RC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpyMxR1NoRC", capabilityDetail = "Thin Provisioned, Virtual Copy, Mixed Drive, RAID1,", capabilityName = "ThinVCpyMxR1NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpyMxR1RC", capabilityDetail = "Thin Provisioned, Virtual Copy, Mixed Drive, RAID1, Remote Protected", capabilityName = "ThinVCpyMxR1RC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpyMxR0NoRC", capabilityDetail = "Thin Provisioned, Virtual Copy, Mixed Drive, RAID0,", capabilityName = "ThinVCpyMxR0NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpyMxR0RC", capabilityDetail = "Thin Provisioned, Virtual Copy, Mixed Drive, RAID0, Remote Protected", capabilityName = "ThinVCpyMxR0RC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpySSDR6NoRC", capabilityDetail = "Thin Provisioned, Virtual Copy, Solid State Drive, RAID6,", capabilityName = "ThinVCpySSDR6NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpySSDR6RC", capabilityDetail = "Thin Provisioned, Virtual Copy, Solid State Drive, RAID6, Remote Protected", capabilityName = "ThinVCpySSDR6RC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpySSDR5NoRC", capabilityDetail = "Thin Provisioned, Virtual Copy, Solid State Drive, RAID5,", capabilityName = "ThinVCpySSDR5NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpySSDR5RC", capabilityDetail = "Thin Provisioned, Virtual Copy, Solid State Drive, RAID5, Remote Protected", capabilityName = "ThinVCpySSDR5RC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpySSDR1NoRC", capabilityDetail = "Thin Provisioned, Virtual Copy, Solid State Drive, RAID1,", capabilityName = "ThinVCpySSDR1NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpySSDR1RC", capabilityDetail = "Thin Provisioned, Virtual Copy, Solid State Drive, RAID1, Remote Protected", capabilityName = "ThinVCpySSDR1RC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpySSDR0NoRC", capabilityDetail = "Thin Provisioned, Virtual Copy, Solid State Drive, RAID0,", capabilityName = "ThinVCpySSDR0NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpySSDR0RC", capabilityDetail = "Thin Provisioned, Virtual Copy, Solid State Drive, RAID0, Remote Protected", capabilityName = "ThinVCpySSDR0RC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpyNLR6NoRC", capabilityDetail = "Thin Provisioned, Virtual Copy, Nearline Drive, RAID6,", capabilityName = "ThinVCpyNLR6NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpyNLR6RC", capabilityDetail = "Thin Provisioned, Virtual Copy, Nearline Drive, RAID6, Remote Protected", capabilityName = "ThinVCpyNLR6RC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpyNLR5NoRC", capabilityDetail = "Thin Provisioned, Virtual Copy, Nearline Drive, RAID5,", capabilityName = "ThinVCpyNLR5NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpyNLR5RC", capabilityDetail = "Thin Provisioned, Virtual Copy, Nearline Drive, RAID5, Remote Protected", capabilityName = "ThinVCpyNLR5RC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpyNLR1NoRC", capabilityDetail = "Thin Provisioned, Virtual Copy, Nearline Drive, RAID1,", capabilityName = "ThinVCpyNLR1NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpyNLR1RC", capabilityDetail = "Thin Provisioned, Virtual Copy, Nearline Drive, RAID1, Remote Protected", capabilityName = "ThinVCpyNLR1RC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpyNLR0NoRC", capabilityDetail = "Thin Provisioned, Virtual Copy, Nearline Drive, RAID0,", capabilityName = "ThinVCpyNLR0NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpyNLR0RC", capabilityDetail = "Thin Provisioned, Virtual Copy, Nearline Drive, RAID0, Remote Protected", capabilityName = "ThinVCpyNLR0RC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpyFCR6NoRC", capabilityDetail = "Thin Provisioned, Virtual Copy, Fibre Channel Drive, RAID6,", capabilityName = "ThinVCpyFCR6NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpyFCR6RC", capabilityDetail = "Thin Provisioned, Virtual Copy, Fibre Channel Drive, RAID6, Remote Protected", capabilityName = "ThinVCpyFCR6RC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpyFCR5NoRC", capabilityDetail = "Thin Provisioned, Virtual Copy, Fibre Channel Drive, RAID5,", capabilityName = "ThinVCpyFCR5NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpyFCR5RC", capabilityDetail = "Thin Provisioned, Virtual Copy, Fibre Channel Drive, RAID5, Remote Protected", capabilityName = "ThinVCpyFCR5RC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpyFCR1NoRC", capabilityDetail = "Thin Provisioned, Virtual Copy, Fibre Channel Drive, RAID1,", capabilityName = "ThinVCpyFCR1NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpyFCR1RC", capabilityDetail = "Thin Provisioned, Virtual Copy, Fibre Channel Drive, RAID1, Remote Protected", capabilityName = "ThinVCpyFCR1RC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpyFCR0NoRC", capabilityDetail = "Thin Provisioned, Virtual Copy, Fibre Channel Drive, RAID0,", capabilityName = "ThinVCpyFCR0NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinVCpyFCR0RC", capabilityDetail = "Thin Provisioned, Virtual Copy, Fibre Channel Drive, RAID0, Remote Protected", capabilityName = "ThinVCpyFCR0RC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseMxR6NoRC", capabilityDetail = "Thin Provisioned, Base volume, Mixed Drive, RAID6,", capabilityName = "ThinBaseMxR6NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseMxR6RC", capabilityDetail = "Thin Provisioned, Base volume, Mixed Drive, RAID6, Remote Protected", capabilityName = "ThinBaseMxR6RC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseMxR5NoRC", capabilityDetail = "Thin Provisioned, Base volume, Mixed Drive, RAID5,", capabilityName = "ThinBaseMxR5NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseMxR5RC", capabilityDetail = "Thin Provisioned, Base volume, Mixed Drive, RAID5, Remote Protected", capabilityName = "ThinBaseMxR5RC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseMxR1NoRC", capabilityDetail = "Thin Provisioned, Base volume, Mixed Drive, RAID1,", capabilityName = "ThinBaseMxR1NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseMxR1RC", capabilityDetail = "Thin Provisioned, Base volume, Mixed Drive, RAID1, Remote Protected", capabilityName = "ThinBaseMxR1RC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseMxR0NoRC", capabilityDetail = "Thin Provisioned, Base volume, Mixed Drive, RAID0,", capabilityName = "ThinBaseMxR0NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseMxR0RC", capabilityDetail = "Thin Provisioned, Base volume, Mixed Drive, RAID0, Remote Protected", capabilityName = "ThinBaseMxR0RC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseSSDR6NoRC", capabilityDetail = "Thin Provisioned, Base volume, Solid State Drive, RAID6,", capabilityName = "ThinBaseSSDR6NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseSSDR6RC", capabilityDetail = "Thin Provisioned, Base volume, Solid State Drive, RAID6, Remote Protected", capabilityName = "ThinBaseSSDR6RC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseSSDR5NoRC", capabilityDetail = "Thin Provisioned, Base volume, Solid State Drive, RAID5,", capabilityName = "ThinBaseSSDR5NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseSSDR5RC", capabilityDetail = "Thin Provisioned, Base volume, Solid State Drive, RAID5, Remote Protected", capabilityName = "ThinBaseSSDR5RC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseSSDR1NoRC", capabilityDetail = "Thin Provisioned, Base volume, Solid State Drive, RAID1,", capabilityName = "ThinBaseSSDR1NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseSSDR1RC", capabilityDetail = "Thin Provisioned, Base volume, Solid State Drive, RAID1, Remote Protected", capabilityName = "ThinBaseSSDR1RC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseSSDR0NoRC", capabilityDetail = "Thin Provisioned, Base volume, Solid State Drive, RAID0,", capabilityName = "ThinBaseSSDR0NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseSSDR0RC", capabilityDetail = "Thin Provisioned, Base volume, Solid State Drive, RAID0, Remote Protected", capabilityName = "ThinBaseSSDR0RC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseNLR6NoRC", capabilityDetail = "Thin Provisioned, Base volume, Nearline Drive, RAID6,", capabilityName = "ThinBaseNLR6NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseNLR6RC", capabilityDetail = "Thin Provisioned, Base volume, Nearline Drive, RAID6, Remote Protected", capabilityName = "ThinBaseNLR6RC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseNLR5NoRC", capabilityDetail = "Thin Provisioned, Base volume, Nearline Drive, RAID5,", capabilityName = "ThinBaseNLR5NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseNLR5RC", capabilityDetail = "Thin Provisioned, Base volume, Nearline Drive, RAID5, Remote Protected", capabilityName = "ThinBaseNLR5RC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseNLR1NoRC", capabilityDetail = "Thin Provisioned, Base volume, Nearline Drive, RAID1,", capabilityName = "ThinBaseNLR1NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseNLR1RC", capabilityDetail = "Thin Provisioned, Base volume, Nearline Drive, RAID1, Remote Protected", capabilityName = "ThinBaseNLR1RC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseNLR0NoRC", capabilityDetail = "Thin Provisioned, Base volume, Nearline Drive, RAID0,", capabilityName = "ThinBaseNLR0NoRC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseNLR0RC", capabilityDetail = "Thin Provisioned, Base volume, Nearline Drive, RAID0, Remote Protected", capabilityName = "ThinBaseNLR0RC"},
                new StorageCapability {uniqueIdentifier = "ThinBaseFCR6NoRC", capabilityDetail = "Thin Provisioned, Base volume, Fibre Channel Drive, RAID6,", capabilityName = "ThinBaseFCR6NoRC"}
            });
        }

        #endregion

        #region queryCapabilityMetadata

        /// <summary>
        /// Publishes one capability schema with four categories: provisioning group (property cpg),
        /// snapshot provisioning group (snapCpg), zero detect and dedup. Each category holds one
        /// capability with a single string property whose allowed values form a VMW_SET DiscreteSet
        /// and whose default is one of those values. queryCapabilityProfile refers to these
        /// capability and property ids by name, so renaming an id here without renaming it there
        /// leaves those profile constraints pointing at nothing in this schema.
        /// </summary>
        public queryCapabilityMetadataResponse queryCapabilityMetadata(queryCapabilityMetadataRequest request)
        {
            //--PROVISIONING GROUP--//
            var provGroup = new CapabilityMetadataPerCategory
            {
                category = "Provisioning Group",
                capabilityMetadata = new[]
                {
                    new CapabilityMetadata
                    {
                        // These three flags are set the same way on all four capabilities in this
                        // schema.
                        allowMultipleConstraints = false,
                        capabilityId =
                            new CapabilityId {id = "provisioningGroup", @namespace = "com.miverel.vsan.vasaprovider"},
                        hint = false,
                        mandatory = false,
                        propertyMetadata = new[]
                        {
                            new PropertyMetadata
                            {
                                // Allowed values for cpg, with default "FC_r1", the first of them.
                                // The same three names are the profile names that
                                // queryCapabilityProfile builds.
                                allowedValue = new object[]
                                {
                                    new DiscreteSet {values = new object[] {"FC_r1", "FC_r6", "SNAP_FC_R5_S8"}}
                                },
                                defaultValue = "FC_r1",
                                hint = false,
                                id = "cpg",
                                mandatory = false,
                                requirementsTypeHint = "VMW_SET",
                                summary = new ExtendedElementDescription
                                {
                                    key = "com.miverel.vsan.vasaprovider.capabilityMetadata.cpg.cpg.summary",
                                    label = "cpg",
                                    messageCatalogKeyPrefix =
                                        "com.miverel.vsan.vasaprovider.capabilityMetadata.cpg.cpg.summary",
                                    summary = "Specifies cpg"
                                },
                                type =
                                    new GenericTypeInfo {typeName = "XSD_STRING", genericTypeName = "VMW_SET"}
                            }
                        },
                        summary = new ExtendedElementDescription
                        {
                            key = "com.miverel.vsan.vasaprovider.capabilityMetadata.cpg.cpg.summary",
                            label = "cpg",
                            messageCatalogKeyPrefix =
                                "com.miverel.vsan.vasaprovider.capabilityMetadata.cpg.cpg.summary",
                            summary = "Specifies cpg"
                        }
                    }
                }
            };

            //--SNAP PROVISIONING GROUP--//
            var snapGroup = new CapabilityMetadataPerCategory
            {
                category = "Snapshot Provisioning Group",
                capabilityMetadata = new[]
                {
                    new CapabilityMetadata
                    {
                        // The snapshot group repeats the provisioning group's structure and value
                        // set; only the capability id, the property id snapCpg and the summary
                        // strings differ.
                        allowMultipleConstraints = false,
                        capabilityId =
                            new CapabilityId
                            {
                                id = "snapshotProvisioningGroup",
                                @namespace = "com.miverel.vsan.vasaprovider"
                            },
                        hint = false,
                        mandatory = false,
                        propertyMetadata = new[]
                        {
                            new PropertyMetadata
                            {
                                // Same three values and default as cpg, kept as a separate array
                                // instance.
                                allowedValue = new object[]
                                {
                                    new DiscreteSet {values = new object[] {"FC_r1", "FC_r6", "SNAP_FC_R5_S8"}}
                                },
                                defaultValue = "FC_r1",
                                hint = false,
                                id = "snapCpg",
                                mandatory = false,
                                requirementsTypeHint = "VMW_SET",
                                summary = new ExtendedElementDescription
                                {
                                    key = "com.miverel.vsan.vasaprovider.capabilityMetadata.snapCpg.snapCpg.summary",
                                    label = "snapCpg",
                                    messageCatalogKeyPrefix =
                                        "com.miverel.vsan.vasaprovider.capabilityMetadata.snapCpg.snapCpg.summary",
                                    summary = "Specifies snapshot cpg"
                                },
                                type =
                                    new GenericTypeInfo {typeName = "XSD_STRING", genericTypeName = "VMW_SET"}
                            }
                        },
                        summary = new ExtendedElementDescription
                        {
                            key = "com.miverel.vsan.vasaprovider.capabilityMetadata.snapCpg.snapCpg.summary",
                            label = "snapCpg",
                            messageCatalogKeyPrefix =
                                "com.miverel.vsan.vasaprovider.capabilityMetadata.snapCpg.snapCpg.summary",
                            summary = "Specifies snapshot cpg"
                        }
                    }
                }
            };

            //--ZeroDetect--//
            var zeroDetect = new CapabilityMetadataPerCategory
            {
                category = "Zero Detect",
                capabilityMetadata = new[]
                {
                    new CapabilityMetadata
                    {
                        // Zero detect follows the same single-property layout, with a two-value
                        // set.
                        allowMultipleConstraints = false,
                        capabilityId =
                            new CapabilityId {id = "zeroDetect", @namespace = "com.miverel.vsan.vasaprovider"},
                        hint = false,
                        mandatory = false,
                        propertyMetadata = new[]
                        {
                            new PropertyMetadata
                            {
                                // Here "Enabled" is listed first and is the default; dedup below
                                // lists "Disabled" first and defaults to it.
                                allowedValue = new object[]
                                {
                                    new DiscreteSet {values = new object[] {"Enabled", "Disabled"}}
                                },
                                defaultValue = "Enabled",
                                hint = false,
                                id = "zeroDetect",
                                mandatory = false,
                                requirementsTypeHint = "VMW_SET",
                                summary = new ExtendedElementDescription
                                {
                                    key = "com.miverel.vsan.vasaprovider.capabilityMetadata.zeroDetect.zeroDetect.summary",
                                    label = "zeroDetect",
                                    messageCatalogKeyPrefix =
                                        "com.miverel.vsan.vasaprovider.capabilityMetadata.zeroDetect.zeroDetect.summary",
                                    summary = "Specifies Zero Detect"
                                },
                                type =
                                    new GenericTypeInfo {typeName = "XSD_STRING", genericTypeName = "VMW_SET"}
                            }
                        },
                        summary = new ExtendedElementDescription
                        {
                            key = "com.miverel.vsan.vasaprovider.capabilityMetadata.zeroDetect.zeroDetect.summary",
                            label = "zeroDetect",
                            messageCatalogKeyPrefix =
                                "com.miverel.vsan.vasaprovider.capabilityMetadata.zeroDetect.zeroDetect.summary",
                            summary = "Specifies Zero Detect"
                        }
                    }
                }
            };


            //--Thin Dedup--//

            var dedup = new CapabilityMetadataPerCategory
            {
                category = "Dedup",
                capabilityMetadata = new[]
                {
                    new CapabilityMetadata
                    {
                        allowMultipleConstraints = false,
                        capabilityId = new CapabilityId {id = "dedup", @namespace = "com.miverel.vsan.vasaprovider"},
                        hint = false,
                        mandatory = false,
                        propertyMetadata = new[]
                        {
                            new PropertyMetadata
                            {
                                // The default "Disabled" is also the only value that every profile
                                // in queryCapabilityProfile allows for dedup.
                                allowedValue = new object[]
                                {
                                    new DiscreteSet {values = new object[] {"Disabled", "Enabled"}}
                                },
                                defaultValue = "Disabled",
                                hint = false,
                                id = "dedup",
                                mandatory = false,
                                requirementsTypeHint = "VMW_SET",
                                summary = new ExtendedElementDescription
                                {
                                    key = "com.miverel.vsan.vasaprovider.capabilityMetadata.dedup.dedup.summary",
                                    label = "dedup",
                                    messageCatalogKeyPrefix =
                                        "com.miverel.vsan.vasaprovider.capabilityMetadata.dedup.dedup.summary",
                                    summary = "Specifies Thin Deduplication"
                                },
                                type =
                                    new GenericTypeInfo {typeName = "XSD_STRING", genericTypeName = "VMW_SET"}
                            }
                        },
                        summary = new ExtendedElementDescription
                        {
                            key = "com.miverel.vsan.vasaprovider.capabilityMetadata.dedup.dedup.summary",
                            label = "dedup",
                            messageCatalogKeyPrefix =
                                "com.miverel.vsan.vasaprovider.capabilityMetadata.dedup.dedup.summary",
                            summary = "Specifies Thin Deduplication"
                        }
                    }
                }
            };

            // All four categories go into one schema, in the order provisioning, snapshot, zero
            // detect, dedup. The response array holds just this schema.
            var response = new queryCapabilityMetadataResponse(new[]
            {
                new CapabilitySchema
                {
                    // schemaId starts with _arrayUniqueNumber, giving "1000000:schema:" followed
                    // by the namespace-based suffix. namespaceInfo and vendorInfo are the fields
                    // declared at the top of the class.
                    capabilityMetadataPerCategory = new[] {provGroup, snapGroup, zeroDetect, dedup},
                    namespaceInfo = _spbmNamespaceInfo,
                    schemaId = _arrayUniqueNumber + ":schema:com.miverel.vsan.vasaprovider.cap.schema.v1",
                    vendorInfo = _spbmVendorInfo
                }
            });
            return response;
        }

        #endregion

        #region queryCapabilityProfile

        /// <summary>
        /// Returns three storage profiles named FC_r1, FC_r6 and SNAP_FC_R5_S8. Each has one
        /// sub-profile with the same five capability constraints: cpg, snapCpg, zeroDetect and
        /// dedup from the schema of queryCapabilityMetadata, plus spaceEfficiency from a standard
        /// storage-profile namespace that this provider's schema does not declare. The three differ
        /// only in name, sub-profile name, profileId and timestamps. The profileIds are literals
        /// repeated in queryCapabilityProfileForResource and spaceStatsForStorageContainer, and all
        /// three places must change together.
        /// </summary>
        public queryCapabilityProfileResponse queryCapabilityProfile(queryCapabilityProfileRequest request)
        {
            // This profileId is also the first association in queryCapabilityProfileForResource
            // and the first per-profile entry in spaceStatsForStorageContainer.
            var sProfleFcR1 = new StorageProfile //FcR1
            {
                constraints = new CapabilityConstraints
                {
                    subProfiles = new[]
                    {
                        new SubProfile
                        {
                            capability = new[]
                            {
                                new CapabilityInstance
                                {
                                    // The capability id and namespace here must equal the
                                    // CapabilityId declared for the provisioning group in
                                    // queryCapabilityMetadata.
                                    capabilityId =
                                        new CapabilityId
                                        {id = "provisioningGroup", @namespace = "com.miverel.vsan.vasaprovider"},
                                    constraint = new[]
                                    {
                                        new ConstraintInstance
                                        {
                                            propertyInstance = new[]
                                            {
                                                new PropertyInstance
                                                {
                                                    // The PropertyInstance id must equal a
                                                    // PropertyMetadata id in the schema (cpg, snapCpg,
                                                    // zeroDetect or dedup); the value is a DiscreteSet
                                                    // like the schema's allowed values.
                                                    id = "cpg",
                                                    value =
                                                        new DiscreteSet {values = new object[] {"FC_r1"}}
                                                }
                                            }
                                        }
                                    }
                                },
                                new CapabilityInstance
                                {
                                    capabilityId =
                                        new CapabilityId
                                        {
                                            id = "snapshotProvisioningGroup",
                                            @namespace = "com.miverel.vsan.vasaprovider"
                                        },
                                    constraint = new[]
                                    {
                                        new ConstraintInstance
                                        {
                                            propertyInstance = new[]
                                            {
                                                new PropertyInstance
                                                {
                                                    // snapCpg lists all three allowed values of the
                                                    // schema's snapCpg property.
                                                    id = "snapCpg",
                                                    value =
                                                        new DiscreteSet
                                                        {
                                                            values =
                                                                new object[] {"FC_r1", "FC_r6", "SNAP_FC_R5_S8"}
                                                        }
                                                }
                                            }
                                        }
                                    }
                                },
                                new CapabilityInstance
                                {
                                    capabilityId = new CapabilityId
                                    {
                                        id = "zeroDetect",
                                        @namespace = "com.miverel.vsan.vasaprovider"
                                    },
                                    constraint = new[]
                                    {
                                        new ConstraintInstance
                                        {
                                            propertyInstance = new[]
                                            {
                                                new PropertyInstance
                                                {
                                                    id = "zeroDetect",
                                                    value =
                                                        new DiscreteSet
                                                        {
                                                            values = new object[] {"Enabled", "Disabled"}
                                                        }
                                                }
                                            }
                                        }
                                    }
                                },
                                new CapabilityInstance
                                {
                                    capabilityId = new CapabilityId
                                    {
                                        id = "dedup",
                                        @namespace = "com.miverel.vsan.vasaprovider"
                                    },
                                    constraint = new[]
                                    {
                                        new ConstraintInstance
                                        {
                                            propertyInstance = new[]
                                            {
                                                new PropertyInstance
                                                {
                                                    // dedup is limited to the single value "Disabled".
                                                    id = "dedup",
                                                    value =
                                                        new DiscreteSet {values = new object[] {"Disabled"}}
                                                }
                                            }
                                        }
                                    }
                                },
                                new CapabilityInstance
                                {
                                    capabilityId = new CapabilityId
                                    {
                                        id = "spaceEfficiency",
                                        @namespace = "com.vmware.storageprofile.std"
                                    },
                                    constraint = new[]
                                    {
                                        new ConstraintInstance
                                        {
                                            propertyInstance = new[]
                                            {
                                                new PropertyInstance
                                                {
                                                    // spaceEfficiency lists both "Thin" and "Thick".
                                                    id = "spaceEfficiency",
                                                    value =
                                                        new DiscreteSet {values = new object[] {"Thin", "Thick"}}
                                                }
                                            }
                                        }
                                    }
                                }
                            },
                            name = "FC_r1"
                        }
                    }
                },
                createdBy = "-",
                creationTime = DateTime.Parse("2015-08-14T17:43:25.968Z"),
                description = "-",
                generationId = 0,
                lastUpdatedBy = "-",
                lastUpdatedTime = DateTime.Parse("2015-08-14T17:43:25.968Z"),
                name = "FC_r1",
                profileId = "172a4b6f-2a5f-4440-9abe-cf665b9ae703"
            };

            // Second profile. Its constraint tree is a separate object graph built with new
            // objects, not shared with FC_r1, so editing one profile's constraints does not touch
            // another. Its profileId matches the second resource association and the second
            // per-profile space entry.
            var sProfleFcR6 = new StorageProfile //FcR6
            {
                constraints = new CapabilityConstraints
                {
                    subProfiles = new[]
                    {
                        new SubProfile
                        {
                            capability = new[]
                            {
                                new CapabilityInstance
                                {
                                    capabilityId =
                                        new CapabilityId
                                        {id = "provisioningGroup", @namespace = "com.miverel.vsan.vasaprovider"},
                                    constraint = new[]
                                    {
                                        new ConstraintInstance
                                        {
                                            propertyInstance = new[]
                                            {
                                                new PropertyInstance
                                                {
                                                    id = "cpg",
                                                    value =
                                                        new DiscreteSet {values = new object[] {"FC_r1"}}
                                                }
                                            }
                                        }
                                    }
                                },
                                new CapabilityInstance
                                {
                                    capabilityId =
                                        new CapabilityId
                                        {
                                            id = "snapshotProvisioningGroup",
                                            @namespace = "com.miverel.vsan.vasaprovider"
                                        },
                                    constraint = new[]
                                    {
                                        new ConstraintInstance
                                        {
                                            propertyInstance = new[]
                                            {
                                                new PropertyInstance
                                                {
                                                    id = "snapCpg",
                                                    value =
                                                        new DiscreteSet
                                                        {
                                                            values =
                                                                new object[] {"FC_r1", "FC_r6", "SNAP_FC_R5_S8"}
                                                        }
                                                }
                                            }
                                        }
                                    }
                                },
                                new CapabilityInstance
                                {
                                    capabilityId = new CapabilityId
                                    {
                                        id = "zeroDetect",
                                        @namespace = "com.miverel.vsan.vasaprovider"
                                    },
                                    constraint = new[]
                                    {
                                        new ConstraintInstance
                                        {
                                            propertyInstance = new[]
                                            {
                                                new PropertyInstance
                                                {
                                                    id = "zeroDetect",
                                                    value =
                                                        new DiscreteSet
                                                        {
                                                            values = new object[] {"Enabled", "Disabled"}
                                                        }
                                                }
                                            }
                                        }
                                    }
                                },
                                new CapabilityInstance
                                {
                                    capabilityId = new CapabilityId
                                    {
                                        id = "dedup",
                                        @namespace = "com.miverel.vsan.vasaprovider"
                                    },
                                    constraint = new[]
                                    {
                                        new ConstraintInstance
                                        {
                                            propertyInstance = new[]
                                            {
                                                new PropertyInstance
                                                {
                                                    id = "dedup",
                                                    value =
                                                        new DiscreteSet {values = new object[] {"Disabled"}}
                                                }
                                            }
                                        }
                                    }
                                },
                                new CapabilityInstance
                                {
                                    capabilityId = new CapabilityId
                                    {
                                        id = "spaceEfficiency",
                                        @namespace = "com.vmware.storageprofile.std"
                                    },
                                    constraint = new[]
                                    {
                                        new ConstraintInstance
                                        {
                                            propertyInstance = new[]
                                            {
                                                new PropertyInstance
                                                {
                                                    id = "spaceEfficiency",
                                                    value =
                                                        new DiscreteSet {values = new object[] {"Thin", "Thick"}}
                                                }
                                            }
                                        }
                                    }
                                }
                            },
                            name = "FC_r6"
                        }
                    }
                },
                createdBy = "-",
                creationTime = DateTime.Parse("2015-08-14T17:43:25.969Z"),
                description = "-",
                generationId = 0,
                lastUpdatedBy = "-",
                lastUpdatedTime = DateTime.Parse("2015-08-14T17:43:25.969Z"),
                name = "FC_r6",
                profileId = "7b312162-fa70-406a-8ad5-72bf270b17b5"
            };

            // Third profile. Its profileId matches the third resource association and the third
            // per-profile space entry.
            var sProfileSnapFcR5S8 = new StorageProfile // SNAP_FC_R5_S8
            {
                constraints = new CapabilityConstraints
                {
                    subProfiles = new[]
                    {
                        new SubProfile
                        {
                            capability = new[]
                            {
                                new CapabilityInstance
                                {
                                    capabilityId =
                                        new CapabilityId
                                        {id = "provisioningGroup", @namespace = "com.miverel.vsan.vasaprovider"},
                                    constraint = new[]
                                    {
                                        new ConstraintInstance
                                        {
                                            propertyInstance = new[]
                                            {
                                                new PropertyInstance
                                                {
                                                    id = "cpg",
                                                    value =
                                                        new DiscreteSet {values = new object[] {"FC_r1"}}
                                                }
                                            }
                                        }
                                    }
                                },
                                new CapabilityInstance
                                {
                                    capabilityId =
                                        new CapabilityId
                                        {
                                            id = "snapshotProvisioningGroup",
                                            @namespace = "com.miverel.vsan.vasaprovider"
                                        },
                                    constraint = new[]
                                    {
                                        new ConstraintInstance
                                        {
                                            propertyInstance = new[]
                                            {
                                                new PropertyInstance
                                                {
                                                    id = "snapCpg",
                                                    value =
                                                        new DiscreteSet
                                                        {
                                                            values =
                                                                new object[] {"FC_r1", "FC_r6", "SNAP_FC_R5_S8"}
                                                        }
                                                }
                                            }
                                        }
                                    }
                                },
                                new CapabilityInstance
                                {
                                    capabilityId = new CapabilityId
                                    {
                                        id = "zeroDetect",
                                        @namespace = "com.miverel.vsan.vasaprovider"
                                    },
                                    constraint = new[]
                                    {
                                        new ConstraintInstance
                                        {
                                            propertyInstance = new[]
                                            {
                                                new PropertyInstance
                                                {
                                                    id = "zeroDetect",
                                                    value =
                                                        new DiscreteSet
                                                        {
                                                            values = new object[] {"Enabled", "Disabled"}
                                                        }
                                                }
                                            }
                                        }
                                    }
                                },
                                new CapabilityInstance
                                {
                                    capabilityId = new CapabilityId
                                    {
                                        id = "dedup",
                                        @namespace = "com.miverel.vsan.vasaprovider"
                                    },
                                    constraint = new[]
                                    {
                                        new ConstraintInstance
                                        {
                                            propertyInstance = new[]
                                            {
                                                new PropertyInstance
                                                {
                                                    id = "dedup",
                                                    value =
                                                        new DiscreteSet {values = new object[] {"Disabled"}}
                                                }
                                            }
                                        }
                                    }
                                },
                                new CapabilityInstance
                                {
                                    capabilityId = new CapabilityId
                                    {
                                        id = "spaceEfficiency",
                                        @namespace = "com.vmware.storageprofile.std"
                                    },
                                    constraint = new[]
                                    {
                                        new ConstraintInstance
                                        {
                                            propertyInstance = new[]
                                            {
                                                new PropertyInstance
                                                {
                                                    id = "spaceEfficiency",
                                                    value =
                                                        new DiscreteSet {values = new object[] {"Thin", "Thick"}}
                                                }
                                            }
                                        }
                                    }
                                }
                            },
                            name = "SNAP_FC_R5_S8"
                        }
                    }
                },
                createdBy = "-",
                creationTime = DateTime.Parse("2015-08-14T17:43:25.970Z"),
                description = "-",
                generationId = 0,
                lastUpdatedBy = "-",
                lastUpdatedTime = DateTime.Parse("2015-08-14T17:43:25.970Z"),
                name = "SNAP_FC_R5_S8",
                profileId = "472278c8-e668-4558-923c-8b2a593d7670"
            };


            // Profiles are returned in the order FC_r1, FC_r6, SNAP_FC_R5_S8; the request is not
            // read.
            return new queryCapabilityProfileResponse(new[]
            {
                sProfleFcR1,
                sProfleFcR6,
                sProfileSnapFcR5S8
            });
        }

        #endregion

        #region queryDefaultProfileForStorageContainerResponse

        public queryDefaultProfileForStorageContainerResponse queryDefaultProfileForStorageContainer(
            queryDefaultProfileForStorageContainerRequest request)
        {
            // Returns an empty response whatever container is named.
            return new queryDefaultProfileForStorageContainerResponse();
        }

        #endregion

        #region queryCapabilityProfileForResource

        public queryCapabilityProfileForResourceResponse queryCapabilityProfileForResource(
            queryCapabilityProfileForResourceRequest request)
        {
            // Associates all three profiles with the single storage container, one
            // ResourceAssociation per profileId. The request is not read, so any resource id gets
            // these three records.
            return new queryCapabilityProfileForResourceResponse(new[]
            {
                new ResourceAssociation
                {
                    profileId = "172a4b6f-2a5f-4440-9abe-cf665b9ae703",
                    resourceId = _storageContainer.uniqueIdentifier
                },
                new ResourceAssociation
                {
                    profileId = "7b312162-fa70-406a-8ad5-72bf270b17b5",
                    resourceId = _storageContainer.uniqueIdentifier
                },
                new ResourceAssociation
                {
                    profileId = "472278c8-e668-4558-923c-8b2a593d7670",
                    resourceId = _storageContainer.uniqueIdentifier
                }
            });
        }

        #endregion

        #endregion

        #region setPEContextRequest

        public void setPEContext(setPEContextRequest request)
        {
        }

        #endregion

        #region spaceStatsForStorageContainer

        /// <summary>
        /// Reports space for the one container. When request.containerId equals the container's id,
        /// a non-empty capabilityProfileId gives one entry per known profile, and an absent or
        /// empty one gives a single container-level entry. Any other container id leaves statArray
        /// null, and the response is built from that null. In every entry free plus used equals the
        /// limit: 47094 + 6152 = 53246 per profile, and 53238 + 8 = 53246 for the container.
        /// </summary>
        public spaceStatsForStorageContainerResponse spaceStatsForStorageContainer(
            spaceStatsForStorageContainerRequest request)
        {
            ContainerSpaceStats[] statArray = null;

            // string.Equals compares ordinally and case-sensitively, so the id must match exactly.
            if (request.containerId.Equals(_storageContainer.uniqueIdentifier))
            {
                // Which profile ids were asked for is not checked: any non-empty array returns all
                // three profile entries, in profile order.
                if (request.capabilityProfileId != null && request.capabilityProfileId.Length > 0)
                {
                    statArray = new[]
                    {
                        //FcR1
                        new ContainerSpaceStats
                        {
                            // objectId is the profile id, not the container id, so the entries are
                            // told apart by profile; the figures are the same in all three.
                            logicalFree = 47094,
                            logicalLimit = 53246,
                            logicalUsed = 6152,
                            objectId = "172a4b6f-2a5f-4440-9abe-cf665b9ae703",
                            physicalFree = 47094,
                            physicalTotal = 53246,
                            physicalUsed = 6152
                        },
                        //FcR6
                        new ContainerSpaceStats
                        {
                            logicalFree = 47094,
                            logicalLimit = 53246,
                            logicalUsed = 6152,
                            objectId = "7b312162-fa70-406a-8ad5-72bf270b17b5",
                            physicalFree = 47094,
                            physicalTotal = 53246,
                            physicalUsed = 6152
                        },
                        //SNAP_FC_R5_S8
                        new ContainerSpaceStats
                        {
                            logicalFree = 47094,
                            logicalLimit = 53246,
                            logicalUsed = 6152,
                            objectId = "472278c8-e668-4558-923c-8b2a593d7670",
                            physicalFree = 47094,
                            physicalTotal = 53246,
                            physicalUsed = 6152
                        }
                    };
                }
                else
                {
                    statArray = new[]
                    {
                        new ContainerSpaceStats
                        {
                            // Container-level entry: objectId is the container id, with 8 of 53246
                            // used.
                            logicalFree = 53238,
                            logicalLimit = 53246,
                            logicalUsed = 8,
                            objectId = _storageContainer.uniqueIdentifier,
                            physicalFree = 53238,
                            physicalTotal = 53246,
                            physicalUsed = 8
                        }
                    };
                }
            }

            // For a container id that does not match, the response is constructed with a null
            // array.
            return new spaceStatsForStorageContainerResponse(statArray);
        }

        #endregion

        #region spaceStatsForVirtualVolume

        /// <summary>
        /// Reads only request.vvolId[0], so further ids are ignored and an empty array throws
        /// IndexOutOfRangeException. An unknown id raises FaultException&lt;NotFound&gt;. The
        /// volume's type comes from its VMW_VVolType metadata, and committed and logical space are
        /// both that type's index-2 size from the device table. For example, a Swap volume gets
        /// "2048", so both values are 2048. unshared is 0 and unsharedValid is false.
        /// </summary>
        public spaceStatsForVirtualVolumeResponse spaceStatsForVirtualVolume(
            spaceStatsForVirtualVolumeRequest request)
        {
            if (!_vvolInfoList.ContainsKey(request.vvolId[0]))
            {
                var notFoundReason = new FaultReason(new FaultReasonText(string.Format(
                    "Virtual Volume with with vvolId={0} was not found.", request.vvolId[0]), "en"));
                throw new FaultException<NotFound>(new NotFound(), notFoundReason);
            }
            var vvolInfo = _vvolInfoList[request.vvolId[0]];
            // Enum.Parse matches member names case-sensitively and throws ArgumentException for
            // any other string, so a volume whose VMW_VVolType is not a member name fails here.
            var vvolType =
                (VirtualVolumeTypeEnum)
                    Enum.Parse(typeof (VirtualVolumeTypeEnum),
                        vvolInfo.getMetadataParameterValue("VMW_VVolType"));
            Int64 logicalSpace;
            // TryParse leaves logicalSpace at 0 when the table string is not a valid 64-bit
            // integer; its bool result is not checked.
            Int64.TryParse(_miverelDeviceIdList[vvolType][2], out logicalSpace);
            var spaceStat = new SpaceStats
            {
                committed = logicalSpace,
                logical = logicalSpace,
                objectId = vvolInfo.vvolId,
                unshared = 0,
                unsharedValid = false
            };
            return new spaceStatsForVirtualVolumeResponse(new[] {spaceStat});
        }

        #endregion

        #region BindRequest

        /// <summary>
        /// Binds each requested volume in order and returns one handle per id. The first unknown id
        /// raises FaultException&lt;NotFound&gt; for the whole call, so no partial result comes
        /// back even when earlier ids were valid. Every handle points at the single protocol
        /// endpoint, carries the type's index-1 string as vvolSecondaryId and reports the index-2
        /// size; for a Data volume that is "0xD20000030000" and 4096. Nothing is recorded, so
        /// binding the same id twice returns an equal handle.
        /// </summary>
        public bindVirtualVolumeResponse bindVirtualVolume(bindVirtualVolumeRequest request)
        {
            // Each volume of the batch is bound and gets its handle.
            var bindVolResults = new List<BatchVirtualVolumeHandleResult>();
            foreach (var vvolId in request.vvolId)
            {
                if (!_vvolInfoList.ContainsKey(vvolId))
                {
                    var notFoundReason = new FaultReason(new FaultReasonText(string.Format(
                        "Virtual Volume with with vvolId={0} was not found.", vvolId), "en"));
                    throw new FaultException<NotFound>(new NotFound(), notFoundReason);
                }
                // The lookup cannot miss here, because the ContainsKey check above has already
                // thrown for any unknown id.
                var vvolInfo = _vvolInfoList[vvolId];
                var vvolType =
                    (VirtualVolumeTypeEnum)
                        Enum.Parse(typeof (VirtualVolumeTypeEnum),
                            vvolInfo.getMetadataParameterValue("VMW_VVolType"));
                // The secondary id depends only on the volume type, so all volumes of one type
                // share it.
                var deviceId = _miverelDeviceIdList[vvolType][1];
                Int64 vvolLogicalSize;
                // As in spaceStatsForVirtualVolume, a failed parse would leave the size at 0.
                Int64.TryParse(_miverelDeviceIdList[vvolType][2], out vvolLogicalSize);
                var bindVolResult = new BatchVirtualVolumeHandleResult
                {
                    vvolHandle = new VirtualVolumeHandle
                    {
                        uniqueIdentifier = vvolInfo.vvolId,
                        peInBandId = new ProtocolEndpointInbandId
                        {
                            lunId = _protocolEndpoint.uniqueIdentifier,
                            protocolEndpointType = ProtocolEndpointTypeEnum.ISCSI.ToString()
                        },
                        vvolSecondaryId = deviceId
                    },
                    vvolId = vvolInfo.vvolId,
                    vvolLogicalSize = vvolLogicalSize
                };
                bindVolResults.Add(bindVolResult);
            }
            // Handles come back in the same order as request.vvolId.
            return new bindVirtualVolumeResponse(bindVolResults.ToArray());
        }

        #endregion

        #region Unbind

        public unbindVirtualVolumeResponse unbindVirtualVolume(unbindVirtualVolumeRequest request)
        {
            _vvolInfoList.ContainsKey(request.vvolHandle[0].uniqueIdentifier);
            // Acknowledges only the first handle. One BatchReturnStatus carries
            // request.vvolHandle[0].uniqueIdentifier, further handles get no status, and
            // _vvolInfoList is left unchanged.
            var unbindRes = new unbindVirtualVolumeResponse(new[]
            {
                new BatchReturnStatus {uniqueId = request.vvolHandle[0].uniqueIdentifier}
            });
            return unbindRes;
        }

        #endregion

        #region queryProtocolEndpointForArray

        public queryProtocolEndpointForArrayResponse queryProtocolEndpointForArray(
            queryProtocolEndpointForArrayRequest request)
        {
            // Returns the endpoint id "eui.6bfd607ebcb70000" as a bare string.
            return new queryProtocolEndpointForArrayResponse(new[] {_protocolEndpoint.uniqueIdentifier});
        }

        #endregion

        #region queryProtocolEndpoint

        public queryProtocolEndpointResponse queryProtocolEndpoint(
            queryProtocolEndpointRequest request)
        {
            // Returns the endpoint object itself; the requested ids are not read.
            return new queryProtocolEndpointResponse(new[] {_protocolEndpoint});
        }

        #endregion

        #region setStorageContainerContext

        public setStorageContainerContextResponse setStorageContainerContext(
            setStorageContainerContextRequest request)
        {
            // Returns the fixed string "iscsicookie" for every request. Nothing is stored, so the
            // value does not depend on the container named.
            return new setStorageContainerContextResponse("iscsicookie");
        }

        #endregion

        #region queryVirtualVolumeResponse

        /// <summary>
        /// Lists the ids of the volumes whose metadata satisfies every search constraint. A volume
        /// is kept only if, for each constraint, its metadata value for cons.key is non-empty and
        /// equals cons.value; one mismatch excludes it. With no constraints every volume matches.
        /// For example, the constraint VMW_VVolType = "Data" keeps only the volumes whose
        /// VMW_VVolType metadata is "Data". Ids come out in the dictionary's enumeration order.
        /// </summary>
        public queryVirtualVolumeResponse queryVirtualVolume(queryVirtualVolumeRequest request)
        {
            var vvolList = new List<string>();

            foreach (var vvolInfo in _vvolInfoList)
            {
                bool canAdd = true;
                // canAdd only ever goes from true to false, so the constraints are ANDed, and the
                // loop still checks the rest after a mismatch.
                foreach (var cons in request.searchConstraint)
                {
                    var val = vvolInfo.Value.getMetadataParameterValue(cons.key);
                    // The comparison uses the Equals of the constraint's value object with the
                    // stored metadata string as argument; a missing or empty metadata value fails
                    // before Equals is reached.
                    if (string.IsNullOrEmpty(val) || !cons.value.Equals(val))
                    {
                        canAdd = false;
                    }
                }

                if (canAdd)
                {
                    vvolList.Add(vvolInfo.Value.vvolId);
                }
            }

            // When nothing matches, the parameterless response is returned instead of one built
            // from an empty array.
            if (vvolList.Count == 0)
            {
                return new queryVirtualVolumeResponse();
            }
            return new queryVirtualVolumeResponse(vvolList.ToArray());
        }

        #endregion

        #region queryVirtualVolumeInfoResponse

        /// <summary>
        /// Like spaceStatsForVirtualVolume, only the first requested id is looked at, and an
        /// unknown id raises FaultException&lt;NotFound&gt;.
        /// </summary>
        public queryVirtualVolumeInfoResponse queryVirtualVolumeInfo(queryVirtualVolumeInfoRequest request)
        {
            if (!_vvolInfoList.ContainsKey(request.vvolId[0]))
            {
                var notFoundReason = new FaultReason(new FaultReasonText(string.Format(
                    "Virtual Volume with with vvolId={0} was not found.", request.vvolId[0]), "en"));
                throw new FaultException<NotFound>(new NotFound(), notFoundReason);
            }
            var vvolInfo = _vvolInfoList[request.vvolId[0]];
            // The stored VirtualVolumeInfo object itself is placed in the one-element response
            // array.
            return new queryVirtualVolumeInfoResponse(new[] {vvolInfo});
        }

        #endregion

        #region Virtual volume tasks

        #region updateVirtualVolumeMetaData

        /// <summary>
        /// An unknown id raises FaultException&lt;NotFound&gt; before anything changes; a known
        /// volume receives request.keyValuePair through its own updateMetadata.
        /// </summary>
        public void updateVirtualVolumeMetaData(updateVirtualVolumeMetaDataRequest request)
        {
            if (!_vvolInfoList.ContainsKey(request.vvolId))
            {
                var notFoundReason = new FaultReason(new FaultReasonText(string.Format(
                    "Virtual Volume with with vvolId={0} was not found.", request.vvolId), "en"));
                throw new FaultException<NotFound>(new NotFound(), notFoundReason);
            }
            _vvolInfoList[request.vvolId].updateMetadata(request.keyValuePair);
        }

        #endregion

        #region createVirtualVolume

        /// <summary>
        /// Creates a volume record from the request metadata and reports the creation as a task.
        /// The type is read from the metadata key VMW_VVolType. A value that is not an enum member
        /// name throws from Enum.Parse, and a member with no entry in _miverelDeviceIdList gets a
        /// StorageFault. The volume is stored in _vvolInfoList at once, before its task completes,
        /// so it can be bound or queried straight away; the task stays Running at progress 10 until
        /// getTaskUpdate is asked about it.
        /// </summary>
        public createVirtualVolumeResponse createVirtualVolume(createVirtualVolumeRequest request)
        {
            // The request's metadata object becomes the volume's metadata, and every later type
            // lookup reads it through getMetadataParameterValue.
            var vInfo = new VirtualVolumeInfo {metadata = request.metadata};

            //get deviceId string according to the volume type
            VirtualVolumeTypeEnum type = (VirtualVolumeTypeEnum) Enum.Parse(typeof (VirtualVolumeTypeEnum),
                vInfo.getMetadataParameterValue("VMW_VVolType"));

            // Only types present as keys in the device table pass; for any other member, the fault
            // message names the parsed type.
            if (!_miverelDeviceIdList.ContainsKey(type))
            {
                var notSupportedReason = new FaultReason(new FaultReasonText(string.Format(
                    "Virtual Volume of type {0} is not supported.", type), "en"));
                throw new FaultException<StorageFault>(new StorageFault(), notSupportedReason);
            }

            // The type's device id, made unique per volume
            vInfo.uniqueIdentifier = _miverelDeviceIdList[type][0] + "_" + Guid.NewGuid();
            // vvolId and uniqueIdentifier are the same string: the type's index-0 entry, then "_",
            // then a new GUID. The GUID keeps ids apart, so the Add below, which would throw on a
            // duplicate key, does not meet one.
            vInfo.vvolId = vInfo.uniqueIdentifier;

            // Stored before the task exists, so a failure later in this method would still leave
            // the volume registered.
            _vvolInfoList.Add(vInfo.vvolId, vInfo);

            // The task name must come out as "createVirtualVolume", because getTaskUpdate uses
            // that exact string to complete the task. taskId is "1000000_task_" plus a new GUID,
            // and plannedVvolId carries the new volume's id, which getTaskUpdate later copies into
            // result.
            var taskInfo = new TaskInfo
            {
                arrayId = _arrayUniqueNumber,
                estimatedTimeToComplete = DateTime.Parse("1970-01-01T00:00:00.000+00:00"),
                name = GetCurrentMethod(),
                progress = 10,
                startTime = DateTime.Now,
                taskId = _arrayUniqueNumber + "_task_" + Guid.NewGuid(),
                taskState = TaskStateEnum.Running.ToString(),
                plannedVvolId = vInfo.vvolId
            };
            // The task is added under its taskId; its state is the enum name "Running", which
            // getTaskUpdate parses back with Enum.Parse.
            _taskList.Add(taskInfo.taskId, taskInfo);
            return new createVirtualVolumeResponse(taskInfo);
        }

        #endregion

        #region deleteVirtualVolume

        public void deleteVirtualVolume(deleteVirtualVolumeRequest request)
        {
            _vvolInfoList.ContainsKey(request.vvolId);
            // Remove on an id that is absent leaves the dictionary unchanged and raises nothing,
            // so deleting an unknown or already deleted volume returns normally. No task is
            // created for a deletion.
            _vvolInfoList.Remove(request.vvolId);
        }

        #endregion

        #region getTaskUpdate

        /// <summary>
        /// Reports a task, and forgets it once it has finished. An unknown id, including one
        /// already reported as finished, gets the parameterless response. A task named
        /// createVirtualVolume is completed on its first query: progress 100, state Success, and
        /// result set to the planned vvolId. Any task whose state then parses to Success or Error
        /// is removed. The first query of a create task therefore returns it finished, and a second
        /// query with the same id returns the empty response.
        /// </summary>
        public getTaskUpdateResponse getTaskUpdate(getTaskUpdateRequest request)
        {
            if (!_taskList.ContainsKey(request.taskId))
            {
                return new getTaskUpdateResponse();
            }

            var task = _taskList[request.taskId];
            // The name is compared ordinally and case-sensitively against the method name that
            // GetCurrentMethod recorded at creation.
            if (task.name.Equals("createVirtualVolume"))
            {
                task.progress = 100;
                task.taskState = TaskStateEnum.Success.ToString();
                task.result = task.plannedVvolId;
            }
            // Enum.Parse reads back the state stored as a string; a value that is not a
            // TaskStateEnum member name would throw here.
            var taskState = (TaskStateEnum) Enum.Parse(typeof (TaskStateEnum), task.taskState);
            if (taskState == TaskStateEnum.Success || taskState == TaskStateEnum.Error)
            {
                // The task is removed after it has been read into task, so this response still
                // carries the finished state.
                _taskList.Remove(request.taskId);
            }
            return new getTaskUpdateResponse(task);
        }

        #endregion

        #region queryComplianceResult

        /// <summary>
        /// Reports one Compliant result for request.compliance[0].objectId[0] against
        /// request.compliance[0].profileId, stamped with DateTime.Now in local time. Further
        /// compliance entries or object ids get no result, and an empty compliance or objectId
        /// array throws IndexOutOfRangeException.
        /// </summary>
        public queryComplianceResultResponse queryComplianceResult(queryComplianceResultRequest request)
        {
            var complianceResult = new ComplianceResult
            {
                checkTime = DateTime.Now,
                complianceStatus = ComplianceStatusEnum.Compliant.ToString(),
                objectId = request.compliance[0].objectId[0],
                profileId = request.compliance[0].profileId,
                profileMismatch = false
            };
            return new queryComplianceResultResponse(new[] {complianceResult});
        }

        #endregion

        #endregion
    }
}
