/*
 * Implements the IServiceVASA20 contract with fixed, in-memory storage data: one array, one
 * storage processor, two ports, one LUN, one storage container and one protocol endpoint, all held
 * in static fields and linked to each other through shared uniqueIdentifier strings. Most query
 * methods ignore their request and return those objects, or association records built from their
 * identifiers. Virtual volumes and tasks live in two static dictionaries. createVirtualVolume adds
 * a volume and a running task, and getTaskUpdate completes that task and removes it. The bind,
 * query, metadata-update, space-statistics and delete calls look volumes up by vvolId. setContext
 * starts a session by issuing a VASASESSIONID cookie through SetCookie.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Web;
using System.Net;
using System.Diagnostics;
using System.ServiceModel;
using MiveRel.ClusterService.Plugins.VASA.Types20;
using MiveRel.ClusterService.Plugins.VASA.Requests;
using MiveRel.ClusterService.Plugins.VASA.Responses;

namespace MiveRel.ClusterService.Plugins.VASA
{
    [ServiceBehavior(Namespace = "http://com.vmware.vim.vasa/2.0/xsd")]
    [System.Xml.Serialization.XmlInclude(typeof(MiveRel.ClusterService.Plugins.VASA.Types20.Exception))]
    public partial class ServiceVASA20VMware : IServiceVASA20
    {
        #region Fields

        /// <summary>
        /// Flag read by getAlarms. When it is false, the next getAlarms call returns one sample
        /// alarm and sets the flag back to true; while it is true, getAlarms returns an empty
        /// response. The field is static, so it is shared by every instance of the service class,
        /// and one client's call uses up the pending alarm for all clients.
        /// </summary>
        private static bool _alarmsSent = true;
        /// <summary>
        /// Flag read by getEvents, working like _alarmsSent. When it is false, the next getEvents
        /// call returns the two sample events and sets it to true; while it is true, the response
        /// is empty. It is static and shared across all instances and sessions.
        /// </summary>
        private static bool _eventsSent = true;
        /// <summary>
        /// Tasks keyed by taskId. createVirtualVolume adds an entry, and getTaskUpdate reads it and
        /// removes it once its state parses to success or error. Because the field is static, a
        /// task outlives the service instance that created it and can be polled from any session.
        /// </summary>
        private static readonly Dictionary<string, TaskInfo> _taskList = new Dictionary<string, TaskInfo>();
        /// <summary>
        /// Virtual volumes keyed by vvolId, which createVirtualVolume sets equal to the volume's
        /// uniqueIdentifier. The vvol operations in this class look volumes up here and report a
        /// missing key to the client as FaultException&lt;NotFound&gt; instead of letting the
        /// indexer throw. In this class, only deleteVirtualVolume removes entries.
        /// </summary>
        private static readonly Dictionary<string, VirtualVolumeInfo> _vvolInfoList = new Dictionary<string, VirtualVolumeInfo>();

        // The numbers correspond to the following VM files: vmdk, vmx , vmsw
        private static readonly Dictionary<VirtualVolumeTypeEnum, string[]> _miverelDeviceIdList = new Dictionary<VirtualVolumeTypeEnum, string[]>()
        {
            {VirtualVolumeTypeEnum.VMDK, new[] {"naa.60002AC0000000000200528600003D7A", "0xD20000010000", "4096"}},
            {VirtualVolumeTypeEnum.CONFIG, new[] {"naa.60002AC0000000000200528600003D7B", "0xD20000020000", "2048"}},
            {VirtualVolumeTypeEnum.SWAP, new[] {"naa.60002AC0000000000200528600003D7C", "0xD20000030000", "4096"}}
        };


        private static NamespaceInfo _spbmNamespaceInfo = new NamespaceInfo()
        {
            @namespace = "com.vmware.vim.sampleprovider",
            version = "1.0"
        };

        /// <summary>
        /// Vendor block attached to the capability schema in queryCapabilityMetadata. Unlike the
        /// surrounding fields it is an instance field, not a static one, so every service instance
        /// builds its own object when it is constructed.
        /// </summary>
        private VendorInfo _spbmVendorInfo = new VendorInfo()
        {
            info = new ExtendedElementDescription()
            {
                key = "vol.capabilityobjectschema.vendorInfo.info.vvol",
                label = "VVOL Capabilities",
                messageCatalogKeyPrefix = "vvol.capabilityobjectschema.vendorInfo.info.vvol",
                summary = "Capabilities published by VVOL"
            },
            vendorUuid = "VMware"
        };

        
        /// <summary>
        /// Vendor and model listed in _providerInfo.supportedVendorModel. It must stay declared
        /// above _providerInfo because static field initializers run in textual order; declared
        /// below it, the array in _providerInfo would capture null.
        /// </summary>
        private static VendorModel _vendorModel = new VendorModel
        {
            modelId = "SAMPLEVP",
            vendorId = "SAMPLEVP"
        };

        /// <summary>
        /// Template provider description. setContext and registerCACertificatesAndCRLs each call
        /// Clone() on it and set sessionId on the object returned, so the sessionId written on this
        /// field stays "0". defaultSessionTimeoutInSeconds of 300 is five minutes.
        /// </summary>
        private static VasaProviderInfo _providerInfo = new VasaProviderInfo
        {
            // Put here the default namespace and the version which is going to be used before the session is created

            defaultNamespace = "com.vmware.vim.sampleprovider",
            defaultSessionTimeoutInSeconds = 300,
            name = "SAMPLEVP",
            needsExplicitActivation = false,
            retainVasaProviderCertificate = false,
            sessionId = "0",
            supportedVendorModel = new[] { _vendorModel},
            supportedProfile = new string[] { "ProfileBasedManagementProfile" },
            uid = "034ebad9-0f4a-4ec2-9b89-0f42fbd3b51b",
            vasaApiVersion = 2.0m,
            vasaProviderVersion = "_2_0.2.0.2742810.${buildnumber}"
        };

        #region storage array
        /// <summary>
        /// Array identifier that prefixes most other entity ids. The processor, port and LUN ids
        /// are built as this value, a type tag and a name joined by colons. createVirtualVolume
        /// also uses it as the task's arrayId and as the start of every taskId.
        /// </summary>
        private static string _arrayUniqueNumber = "1000000";
        /// <summary>
        /// Used only when building _storageProcessor1.uniqueIdentifier. It holds the same text as
        /// the first entry of _storageArray.alternateName, which the processor's spIdentifier reads
        /// directly, so the two should change together.
        /// </summary>
        private static string _arrayAlternateName1 = "altname1";
        /// <summary>
        /// The single array that queryArrays returns and that queryAssociatedProcessorsForArray
        /// refers to by uniqueIdentifier. supportedBlock lists only FIBRECHANNEL, the same type as
        /// the portType of both storage ports. prioritySpecified is set alongside priority,
        /// following the XmlSerializer convention that an optional value field is written only when
        /// its Specified flag is true.
        /// </summary>
        private static StorageArray _storageArray = new StorageArray()
            {
                uniqueIdentifier = _arrayUniqueNumber,
                alternateName = new[] { "altname1", "altname2", "altname3" },
                arrayName = "iSCSI_SCST_ARRAY",
                firmware = "firmware1",
                modelId = "model1",
                priority = QueryArraysPriorityEnum.GOLD,
                prioritySpecified = true,
                supportedBlock = new[]
                    {
                        BlockEnum.FIBRECHANNEL.ToString(),
                    },

                supportedProfile = new[]
                    {
                        "VirtualVolumeProfile",
                        "ProfileBasedManagementProfile",
                        "StorageObjectProfile",
                        "VirtualMetroStorageClusterProfile",
                        "StatisticsProfile"
                    },
                vendorId = "vendor1"
            };
        
        #endregion

        #region StorageProcessor
        /// <summary>
        /// The single storage processor. Its uniqueIdentifier evaluates to
        /// "1000000:node:altname1-0". Its second spIdentifier reads _storageArray.alternateName[0],
        /// so _storageArray must already be initialized; static initializers run top to bottom,
        /// which is why this field is declared after the array.
        /// </summary>
        private static StorageProcessor _storageProcessor1 = new StorageProcessor()
        {
            uniqueIdentifier = _arrayUniqueNumber + ":node:" + _arrayAlternateName1 + "-0",
            spIdentifier = new[]
                {
                    "node 0",
                    _storageArray.alternateName[0] + "-0",
                }
        }; 
        #endregion

        #region storagePort
        /// <summary>
        /// Port name that is appended to the array id, so _storagePort1.uniqueIdentifier becomes
        /// "1000000:fcp:AAAAAAAAAAAAA111".
        /// </summary>
        private static string _storagePort1_Name = "AAAAAAAAAAAAA111";
        /// <summary>
        /// First port. queryStoragePorts returns it, queryAssociatedPortsForProcessor links it to
        /// the processor, and it is the only port that queryAssociatedLunsForPort links to the LUN.
        /// </summary>
        private static StoragePort _storagePort1 = new StoragePort()
        {
            uniqueIdentifier = _arrayUniqueNumber + ":fcp:" + _storagePort1_Name,
            alternateName = new[] { "{0 1 0}" },
            portType = BlockEnum.FIBRECHANNEL.ToString(),
            iscsiIdentifier = "iqn.2008-08.com.miverelsoftware:vvols"
        };

        /// <summary>
        /// Name of the second port, giving the uniqueIdentifier "1000000:fcp:AAAAAAAAAAAAA222".
        /// </summary>
        private static string _storagePort2_Name = "AAAAAAAAAAAAA222";
        /// <summary>
        /// Second port, built like the first but with its own name, alternate name and
        /// iscsiIdentifier. It is associated with the processor but with no LUN.
        /// </summary>
        private static StoragePort _storagePort2 = new StoragePort()
        {
            uniqueIdentifier = _arrayUniqueNumber + ":fcp:" + _storagePort2_Name,
            alternateName = new[] { "{0 1 1}"},
            portType = BlockEnum.FIBRECHANNEL.ToString(),
            iscsiIdentifier = "iqn.2008-08.com.miverelsoftware:simple-target"
        };

        #endregion

        #region Lun

        /// <summary>
        /// The three device strings below are reused in the LUN's uniqueIdentifier,
        /// alternateIdentifier list, displayName and esxLunIdentifier, so editing one of them
        /// changes several reported identifiers at once.
        /// </summary>
        private static string _device1_EUI64 = "72f7bf86a48ea59a";
        private static string _device1_InternalName = "ImageFile1";
        private static string _device1_InternalId = "249";

        /// <summary>
        /// The single LUN, reported by queryStorageLuns and queryUniqueIdentifiersForLuns. Its
        /// uniqueIdentifier is "1000000:vv:72f7bf86a48ea59a" and its esxLunIdentifier is
        /// "naa.72f7bf86a48ea59a". The associations to port 1 and to a capability refer to it by
        /// uniqueIdentifier. A capacity of 5120 MB with 563 MB used leaves 4557 MB free.
        /// </summary>
        private static StorageLun _torageLun1 = new StorageLun()
        {
            uniqueIdentifier = _arrayUniqueNumber + ":vv:" + _device1_EUI64,
            alternateIdentifier = new[] { 
                _device1_EUI64, 
                _device1_InternalId, 
                _device1_InternalName
            },
            capacityInMB = 5120,
            displayName = _device1_InternalName,
            drsManagementPermitted = true,
            esxLunIdentifier = "naa." + _device1_EUI64,
            thinProvisioned = true,
            thinProvisioningStatus = "Green",
            usedSpaceInMB = 563,
            backingConfig  = new BackingConfig()
                {
                    autoTieringEnabled = true,
                    deduplicationEfficiency = 139989594346688,
                    performanceOptimizationInterval= 139989594346792
                }
        }; 

        #endregion
        #region StorageContainer

        /// <summary>
        /// Container id that queryStorageContainerForArray returns, that
        /// queryCapabilityProfileForResource reports as resourceId, and that
        /// spaceStatsForStorageContainer compares against. Statistics are filled in only when the
        /// requested containerId equals this string exactly.
        /// </summary>
        private static string _storageContainerUniqueIdentifier = "704c37ba-dbc4-4380-92d0-cb716ec5bfe7";
        /// <summary>
        /// The single storage container. maxVvolSizeMB of 2097152 MB is 2048 GB. Its
        /// protocolEndPointType is SCSI, the same type as _protocolEndpoint and the peInBandId that
        /// bindVirtualVolume builds.
        /// </summary>
        private static StorageContainer _storageContainer = new StorageContainer()
        {
            uniqueIdentifier = _storageContainerUniqueIdentifier,
            maxVvolSizeMB =  2097152,
            name = "iSCSIvVol",
            protocolEndPointType = ProtocolEndpointTypeEnum.SCSI.ToString(),
        }; 

        #endregion

        #region protocolEndpoint

        /// <summary>
        /// Suffix used twice in _protocolEndpoint, giving both uniqueIdentifier and inBandId.lunId
        /// the value "eui.0101010101010101".
        /// </summary>
        private static string _protocolEndpoint_EUI64 = "0101010101010101";

        /// <summary>
        /// The single protocol endpoint. bindVirtualVolume copies its uniqueIdentifier into each
        /// handle's peInBandId.lunId, so every bound volume is reported as reachable through this
        /// endpoint. queryProtocolEndpointForArray returns only the id, and queryProtocolEndpoint
        /// returns the whole object.
        /// </summary>
        private static ProtocolEndpoint _protocolEndpoint = new ProtocolEndpoint
            {
                uniqueIdentifier = "eui." + _protocolEndpoint_EUI64,
                authType = ProtocolEndpointAuthEnum.NONE.ToString(),
                inBandBindCapability = "None",
                inBandId = new ProtocolEndpointInbandId
                {
                    lunId = "eui." + _protocolEndpoint_EUI64,
                    protocolEndpointType = ProtocolEndpointTypeEnum.SCSI.ToString()
                }
            };

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Gets one of the cookie values by it's unique cookie key.
        /// This function should be called to get the value of the VASA session Id cookie in order to allow exectution of most of the VASA functions.
        /// </summary>
        /// <param name="cookieKey">A specific cookie key.</param>
        /// <returns>The value of the cookie.</returns>
        private string GetCookieValue(string cookieKey)
        {
            // Reads the raw Cookie request header, which carries all cookies as name=value pairs
            // separated by semicolons. The method only works inside a WCF web operation; outside
            // one, it throws IOException before any parsing.
            string strCookie;

            if (WebOperationContext.Current != null)
            {
                strCookie = WebOperationContext.Current.IncomingRequest.Headers[HttpRequestHeader.Cookie];
            }
            else
            {
                throw new System.IO.IOException("Failed to get current WebOperationContext. Pointer to it is null.");
            }

            // Example: the header "VASASESSIONID=abc; other=1" splits into "VASASESSIONID=abc" and
            // " other=1", and the Trim below removes the leading space before the name is
            // compared.
            var cookieSplittedParts = strCookie.Split(';');
            var cookieValue = String.Empty;
            var gotValue = false;

            foreach (var part in cookieSplittedParts)
            {
                // Splitting on every '=' means that only the text between the first and second '='
                // becomes the value. For "k=a=b" the value returned is "a".
                var strings = part.Trim().Split('=');

                // Names are compared exactly and case-sensitively, and the loop stops at the first
                // match, so when a name appears twice the earlier pair wins.
                if (strings[0] == cookieKey)
                {
                    cookieValue = strings[1];
                    gotValue = true;
                    break;
                }
            }

            // A missing cookie raises KeyNotFoundException rather than returning an empty string,
            // so callers can tell an absent cookie from an empty value.
            if (!gotValue)
            {
                throw new KeyNotFoundException(String.Format("Unable to find cookie value for cookie key '{0}'", cookieKey));
            }

            return cookieValue;
        }

        /// <summary>
        /// Adds one Set-Cookie entry to the outgoing response. The argument is a finished
        /// "name=value" string, such as the one setContext builds. It reads
        /// WebOperationContext.Current without a null check, so it can only be called while a web
        /// request is being handled.
        /// </summary>
        private void SetCookie(string cookie)
        {
            // Current Set-Cookie value of the outgoing response. It is empty or null when no
            // cookie has been set yet during this operation, which selects the plain assignment
            // below.
            var cookieInResponse = WebOperationContext.Current.OutgoingResponse.Headers[HttpResponseHeader.SetCookie];

            // SetCookie doesn't like it when I add a cookie - so append it manually 
            if (!String.IsNullOrEmpty(cookieInResponse))
            {
                // When a Set-Cookie header already exists, the new cookie is appended after a CRLF
                // in the same header value. This keeps cookies set earlier in the same response
                // instead of overwriting them.
                WebOperationContext.Current.OutgoingResponse.Headers[HttpResponseHeader.SetCookie] =
                    cookieInResponse + "\r\n" + cookie;
            }
            else
            {
                WebOperationContext.Current.OutgoingResponse.Headers[HttpResponseHeader.SetCookie] = cookie;
            }
        }

        /// <summary>
        /// Keeping this method out of line ensures it gets its own stack frame, so that frame 1
        /// below belongs to the method that called it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetCurrentMethod()
        {
            StackTrace st = new StackTrace();
            // Frame 0 is GetCurrentMethod itself and frame 1 is its caller. createVirtualVolume
            // stores the name returned, "createVirtualVolume", in TaskInfo.name, and getTaskUpdate
            // compares that name literally. Renaming createVirtualVolume would therefore change
            // how its tasks complete.
            StackFrame sf = st.GetFrame(1);
            return sf.GetMethod().Name;
        }

        #endregion

        #region Server → Client

        #region SecurityMgmt
        /// <summary>
        /// Accepts the certificate request without reading it. It returns provider info with
        /// sessionId "0", assigned on the object returned by Clone() rather than on _providerInfo.
        /// </summary>
        public registerCACertificatesAndCRLsResponse registerCACertificatesAndCRLs(registerCACertificatesAndCRLsRequest request)
        {
            VasaProviderInfo info = (VasaProviderInfo)_providerInfo.Clone();
            info.sessionId = "0";
            return new registerCACertificatesAndCRLsResponse(info);
        }
        /// <summary>
        /// Returns an empty response without reading the request.
        /// </summary>
        public refreshCACertificatesAndCRLsResponse refreshCACertificatesAndCRLs(refreshCACertificatesAndCRLsRequest request)
        {
            return new refreshCACertificatesAndCRLsResponse();
        }
        /// <summary>
        /// Returns the fixed string "[dummy]"; no certificate signing request is generated.
        /// </summary>
        public string requestCSR()
        {
            return "[dummy]";
        }

        public void registerCASignedProviderCertificate(String providerCert, Boolean forceApply)
        {
            // nothing to do since the provider cert is going to be applied via
            // a method already expose in IMPL
        }
        #endregion

        #region session mgmt
        /// <summary>
        /// Starts a session. It creates a fresh GUID, returns it as sessionId on a Clone() of
        /// _providerInfo, and sends the same GUID to the client as the VASASESSIONID cookie through
        /// SetCookie. usageContext is not read, and this method does not store the session id
        /// anywhere.
        /// </summary>
        public VasaProviderInfo setContext(UsageContext usageContext)
        {
            var sessionId = Guid.NewGuid().ToString();
            var newProviderInfo = (VasaProviderInfo)_providerInfo.Clone();
            newProviderInfo.sessionId = sessionId;

            // Builds the cookie text in the form "VASASESSIONID=<guid>". This is the same
            // name=value shape that GetCookieValue parses when the client sends the cookie back.
            string set_cookie = String.Format("{0}={1}", "VASASESSIONID", sessionId);
            SetCookie(set_cookie);

            return newProviderInfo;
        }

        #endregion

        #region array
        /// <summary>
        /// Returns the single static array whatever the request asks for. Every call passes the
        /// same _storageArray object.
        /// </summary>
        public queryArraysResponse queryArrays(queryArraysRequest request)
        {
            return new queryArraysResponse(
                new StorageArray[]
                    {
                        _storageArray
                    }
                );
        }

        #endregion
        #region catalog
        /// <summary>
        /// Builds four message catalogs, Fault, Event, Alarm and Policy, which differ only in
        /// catalogName and catalogUri and share version, timestamp, locale and module name. The
        /// request is ignored, and the catalogs are rebuilt on every call.
        /// </summary>
        public queryCatalogResponse queryCatalog(queryCatalogRequest request)
        {
            var FaultCatalog = new MessageCatalog()
                {
                    catalogName = "Fault",
                    catalogUri = "/locale/en/fault.vmsg",
                    catalogVersion = "2.1.3",
                    lastModified = (DateTime?)Convert.ToDateTime("2015-07-30T15:02:09.883Z"),
                    locale = "en",
                    moduleName = "MiveRel vSAN VASA Provider"
                };

            var EventCatalog = new MessageCatalog()
                {
                    catalogName = "Event",
                    catalogUri = "/locale/en/event.vmsg",
                    catalogVersion = "2.1.3",
                    lastModified = (DateTime?)Convert.ToDateTime("2015-07-30T15:02:09.883Z"),
                    locale = "en",
                    moduleName = "MiveRel vSAN VASA Provider"
                };

            var AlarmCatalog = new MessageCatalog()
                {
                    catalogName = "Alarm",
                    catalogUri = "/locale/en/alarm.vmsg",
                    catalogVersion = "2.1.3",
                    lastModified =  (DateTime?)Convert.ToDateTime("2015-07-30T15:02:09.883Z"),
                    locale = "en",
                    moduleName = "MiveRel vSAN VASA Provider"
                };

            var PolicyCatalog = new MessageCatalog()
                {
                    catalogName = "Policy",
                    catalogUri = "/locale/en/policy.vmsg",
                    catalogVersion = "2.1.3",
                    lastModified = (DateTime?)Convert.ToDateTime("2015-07-30T15:02:09.883Z"),
                    locale = "en",
                    moduleName = "MiveRel vSAN VASA Provider"
                };

            // The catalogs appear in the response in the order of this array.
            return new queryCatalogResponse(
                new[]
                    {
                        FaultCatalog,
                        EventCatalog,
                        AlarmCatalog,
                        PolicyCatalog
                    }
                );
        }

        #endregion

        #region arraytorway
        /// <summary>
        /// Links the processor to the array. In each association record, entityId holds the owning
        /// entity and associatedId the related ones. Here entityId is the array and associatedId
        /// the processor, both referred to only by uniqueIdentifier. The request is not read.
        /// </summary>
        public queryAssociatedProcessorsForArrayResponse queryAssociatedProcessorsForArray(
            queryAssociatedProcessorsForArrayRequest request)
        {

            var assoc =
                new VasaAssociationObject
                    {
                        associatedId =
                                new[]
                                    {
                                        new BaseStorageEntity(_storageProcessor1.uniqueIdentifier)
                                    },

                        entityId =
                                new[]
                                    {
                                        new BaseStorageEntity(_storageArray.uniqueIdentifier)
                                    }
                    };


            return new queryAssociatedProcessorsForArrayResponse(new[] { assoc });
        }

        #endregion
        #region alarm
        /// <summary>
        /// Returns one sample SpaceCapacity alarm on the first call after _alarmsSent has been set
        /// to false. After that it returns an empty response until the flag is cleared again. The
        /// request is not read.
        /// </summary>
        public getAlarmsResponse getAlarms(getAlarmsRequest request)
        {
            if (!_alarmsSent)
            {
                // The flag is set before the response is built, so the alarm is handed out once
                // and a repeat call takes the empty path below.
                _alarmsSent = true;
                var alarm1 = new StorageAlarm
                                 {
                                      alarmId = 0,
                                      alarmType = "SpaceCapacity",
                                      messageId = "InServAlert270011",
                                      objectId = "15738:array:15738",
                                      objectType = "StorageArray",
                                      parameterList =
                                          new NameValuePair[]
                                              {
                                                  new NameValuePair()
                                                      {
                                                          // The message text reports 4171G used of a 4352G
                                                          // total, which is about 95.8 percent, consistent
                                                          // with its "above 95%" wording and the Yellow
                                                          // status.
                                                          parameterName = "InServAlertMsg",
                                                          parameterValue =
                                                              "{StorageArray:15738:array:15738}-Total FC raw space usage at 4171G (above 95% of total 4352G)"
                                                      }
                                              },
                                      status = "Yellow"
                                  };
                return new getAlarmsResponse(new[] { alarm1 });
            }
            // No alarm pending: the response is built with no arguments.
            return new getAlarmsResponse();
        }

        #endregion
        #region event
        /// <summary>
        /// Works like getAlarms, using _eventsSent: after each clearing of the flag one call gets a
        /// batch of two policy events, and every other call gets an empty response.
        /// </summary>
        public getEventsResponse getEvents(getEventsRequest request)
        {
            if (!_eventsSent)
            {
                // The flag is set before the events are built, so only one caller receives this
                // batch.
                _eventsSent = true;
                var event1 = new StorageEvent
                                 {
                                      eventConfigType = "Update",
                                      eventId = 0,
                                      eventObjType = "CapabilityProfile",
                                      eventTimeStamp = Convert.ToDateTime("2015-08-03T13:42:49.268Z"),
                                      eventType = "Policy",
                                      messageId = "InServEvent10000012",
                                      objectId = "15738:cpg:0",
                                      parameterList =
                                          new[]
                                              {
                                                  new NameValuePair()
                                                      {
                                                          parameterName = "InServEventMsg",
                                                          parameterValue = "{CapabilityProfile:15738:cpg:0}-CPG 0(FC_r1) modified"
                                                      }
                                              }
                                  };
                // The second event repeats the first except for eventId 1, so the batch carries
                // two distinct ids for the same reported change.
                var event2 = new StorageEvent()
                                 {
                                      eventConfigType = "Update",
                                      eventId = 1,
                                      eventObjType = "CapabilityProfile",
                                      eventTimeStamp = Convert.ToDateTime("2015-08-03T13:42:49.268Z"),
                                      eventType = "Policy",
                                      messageId = "InServEvent10000012",
                                      objectId = "15738:cpg:0",
                                      parameterList =
                                          new[]
                                              {
                                                  new NameValuePair()
                                                      {
                                                          parameterName = "InServEventMsg",
                                                          parameterValue = "{CapabilityProfile:15738:cpg:0}-CPG 0(FC_r1) modified"
                                                      }
                                              }
                                 };

                // Events are returned in eventId order, 0 then 1.
                return new getEventsResponse(new[] { event1, event2 });
            }
            return new getEventsResponse();
        }

        #endregion
        #region storagetowarray
        /// <summary>
        /// Returns the single processor without reading the request.
        /// </summary>
        public queryStorageProcessorsResponse queryStorageProcessors(queryStorageProcessorsRequest request)
        {
            return new queryStorageProcessorsResponse(new StorageProcessor[] { _storageProcessor1});
        }

        #endregion
        #region processortoport
        /// <summary>
        /// Links both storage ports to the processor. entityId is the processor, and associatedId
        /// lists port 1 and then port 2.
        /// </summary>
        public queryAssociatedPortsForProcessorResponse queryAssociatedPortsForProcessor(
            queryAssociatedPortsForProcessorRequest request)
        {

            var vasaAssociationObject =
                new VasaAssociationObject
                    {
                        associatedId =
                            new[]
                                {
                                    new BaseStorageEntity(_storagePort1.uniqueIdentifier),
                                    new BaseStorageEntity(_storagePort2.uniqueIdentifier)
                                },

                        entityId =
                            new[]
                                {
                                    new BaseStorageEntity(_storageProcessor1.uniqueIdentifier)
                                }
                    };

            return new queryAssociatedPortsForProcessorResponse(new[] { vasaAssociationObject});
        }

        #endregion
        #region StoragePort
        /// <summary>
        /// Returns both ports in declaration order, regardless of the request.
        /// </summary>
        public queryStoragePortsResponse queryStoragePorts(queryStoragePortsRequest request)
        {
            return new queryStoragePortsResponse(new StoragePort[]{_storagePort1, _storagePort2});
        }

        #endregion
        #region portTolun
        /// <summary>
        /// Links the LUN to port 1 only. Port 2 has no LUN association, so a client walking from
        /// ports to LUNs finds the LUN under one port.
        /// </summary>
        public queryAssociatedLunsForPortResponse queryAssociatedLunsForPort(
            queryAssociatedLunsForPortRequest request)
        {
            var vasaAssociationObject = new VasaAssociationObject[1];
            vasaAssociationObject[0] = new VasaAssociationObject
                {
                    associatedId =
                            new[]
                                {
                                    new BaseStorageEntity(_torageLun1.uniqueIdentifier)
                                },

                    entityId =
                            new[]
                                {
                                    new BaseStorageEntity(_storagePort1.uniqueIdentifier)
                                }
                };

            return new queryAssociatedLunsForPortResponse(vasaAssociationObject);
        }

        #endregion
        #region getuniquelun
        /// <summary>
        /// Returns the LUN's uniqueIdentifier as the only LUN id, whatever the request contains.
        /// </summary>
        public queryUniqueIdentifiersForLunsResponse queryUniqueIdentifiersForLuns(
            queryUniqueIdentifiersForLunsRequest request)
        {
            return new queryUniqueIdentifiersForLunsResponse(new string[]
                                                                 {
                                                                     _torageLun1.uniqueIdentifier
                                                                 });
        }

        #endregion
        #region queryStorage
        /// <summary>
        /// Returns the single LUN object without reading the request.
        /// </summary>
        public queryStorageLunsResponse queryStorageLuns(queryStorageLunsRequest request)
        {
            return new queryStorageLunsResponse(new[] { _torageLun1});
        }

        #endregion
        #region lunToCapability

        /// <summary>
        /// Links the LUN to the capability id "FullBaseSSDR0RC", which is one of the ids listed by
        /// queryUniqueIdentifiersForEntity.
        /// </summary>
        public queryAssociatedCapabilityForLunResponse queryAssociatedCapabilityForLun(queryAssociatedCapabilityForLunRequest request)
        {
            var vasaAssociationObject = new VasaAssociationObject[1];
            vasaAssociationObject[0] = new VasaAssociationObject
                {
                    associatedId =
                            new[]
                                {
                                    new BaseStorageEntity("FullBaseSSDR0RC")
                                },

                    entityId =
                            new[]
                                {
                                    new BaseStorageEntity(_torageLun1.uniqueIdentifier)
                                }
                };

            return new queryAssociatedCapabilityForLunResponse(vasaAssociationObject);
        }

        #endregion
        #region queryStorageCOntaienr
        /// <summary>
        /// Returns only the container's id; the full object comes from queryStorageContainer.
        /// </summary>
        public queryStorageContainerForArrayResponse queryStorageContainerForArray(queryStorageContainerForArrayRequest request)
        {
            return new queryStorageContainerForArrayResponse(new [] { _storageContainer.uniqueIdentifier });
        }

        #endregion
        #region queryConrainer
        /// <summary>
        /// Returns the single container without reading the request, so any requested ids receive
        /// this same container.
        /// </summary>
        public queryStorageContainerResponse queryStorageContainer(queryStorageContainerRequest request)
        {
            return new queryStorageContainerResponse(
                new[]
                    {
                        _storageContainer
                    }
                );
        }

        #endregion
        #region queryEntity
        /// <summary>
        /// Returns a fixed list of capability ids without reading the request. Each id combines
        /// Thin or Full, VCpy or Base, a drive code (Mx, SSD, NL or FC), a RAID level (R6, R5, R1
        /// or R0) and RC or NoRC. For the Thin ids, queryStorageCapabilities spells these parts
        /// out; for example, ThinVCpyMxR6RC reads "Thin Provisioned, Virtual Copy, Mixed Drive,
        /// RAID6, Remote Protected".
        /// </summary>
        public queryUniqueIdentifiersForEntityResponse queryUniqueIdentifiersForEntity(
            queryUniqueIdentifiersForEntityRequest request)
        {
            var response = new queryUniqueIdentifiersForEntityResponse(new[]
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

            // Ids appear in the response in the order they are written above.
            return response;
        }
        #endregion
        #region queryStorageCapabilities
        /// <summary>
        /// Returns capability descriptions whose uniqueIdentifier equals capabilityName and follows
        /// the same naming as queryUniqueIdentifiersForEntity. The entries cover every ThinVCpy
        /// combination, the ThinBase Mx, SSD and NL combinations, and ThinBaseFCR6NoRC. The request
        /// is not read.
        /// </summary>
        public queryStorageCapabilitiesResponse queryStorageCapabilities(
            queryStorageCapabilitiesRequest request)
        {
            // Detail text pattern: the NoRC entries end with a bare comma after the RAID level,
            // while the RC entries end with "Remote Protected". New entries should follow the same
            // pattern to keep the list consistent.
            var response = new queryStorageCapabilitiesResponse(new StorageCapability[] {
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpyMxR6NoRC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Mixed Drive, RAID6,",
                        capabilityName = "ThinVCpyMxR6NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpyMxR6RC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Mixed Drive, RAID6, Remote Protected",
                        capabilityName = "ThinVCpyMxR6RC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpyMxR5NoRC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Mixed Drive, RAID5,",
                        capabilityName = "ThinVCpyMxR5NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpyMxR5RC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Mixed Drive, RAID5, Remote Protected",
                        capabilityName = "ThinVCpyMxR5RC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpyMxR1NoRC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Mixed Drive, RAID1,",
                        capabilityName = "ThinVCpyMxR1NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpyMxR1RC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Mixed Drive, RAID1, Remote Protected",
                        capabilityName = "ThinVCpyMxR1RC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpyMxR0NoRC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Mixed Drive, RAID0,",
                        capabilityName = "ThinVCpyMxR0NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpyMxR0RC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Mixed Drive, RAID0, Remote Protected",
                        capabilityName = "ThinVCpyMxR0RC"
                    },

                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpySSDR6NoRC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Solid State Drive, RAID6,",
                        capabilityName = "ThinVCpySSDR6NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpySSDR6RC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Solid State Drive, RAID6, Remote Protected",
                        capabilityName = "ThinVCpySSDR6RC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpySSDR5NoRC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Solid State Drive, RAID5,",
                        capabilityName = "ThinVCpySSDR5NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpySSDR5RC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Solid State Drive, RAID5, Remote Protected",
                        capabilityName = "ThinVCpySSDR5RC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpySSDR1NoRC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Solid State Drive, RAID1,",
                        capabilityName = "ThinVCpySSDR1NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpySSDR1RC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Solid State Drive, RAID1, Remote Protected",
                        capabilityName = "ThinVCpySSDR1RC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpySSDR0NoRC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Solid State Drive, RAID0,",
                        capabilityName = "ThinVCpySSDR0NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpySSDR0RC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Solid State Drive, RAID0, Remote Protected",
                        capabilityName = "ThinVCpySSDR0RC"
                    },


                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpyNLR6NoRC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Nearline Drive, RAID6,",
                        capabilityName = "ThinVCpyNLR6NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpyNLR6RC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Nearline Drive, RAID6, Remote Protected",
                        capabilityName = "ThinVCpyNLR6RC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpyNLR5NoRC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Nearline Drive, RAID5,",
                        capabilityName = "ThinVCpyNLR5NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpyNLR5RC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Nearline Drive, RAID5, Remote Protected",
                        capabilityName = "ThinVCpyNLR5RC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpyNLR1NoRC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Nearline Drive, RAID1,",
                        capabilityName = "ThinVCpyNLR1NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpyNLR1RC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Nearline Drive, RAID1, Remote Protected",
                        capabilityName = "ThinVCpyNLR1RC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpyNLR0NoRC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Nearline Drive, RAID0,",
                        capabilityName = "ThinVCpyNLR0NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpyNLR0RC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Nearline Drive, RAID0, Remote Protected",
                        capabilityName = "ThinVCpyNLR0RC"
                    },

                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpyFCR6NoRC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Fibre Channel Drive, RAID6,",
                        capabilityName = "ThinVCpyFCR6NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpyFCR6RC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Fibre Channel Drive, RAID6, Remote Protected",
                        capabilityName = "ThinVCpyFCR6RC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpyFCR5NoRC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Fibre Channel Drive, RAID5,",
                        capabilityName = "ThinVCpyFCR5NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpyFCR5RC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Fibre Channel Drive, RAID5, Remote Protected",
                        capabilityName = "ThinVCpyFCR5RC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpyFCR1NoRC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Fibre Channel Drive, RAID1,",
                        capabilityName = "ThinVCpyFCR1NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpyFCR1RC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Fibre Channel Drive, RAID1, Remote Protected",
                        capabilityName = "ThinVCpyFCR1RC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpyFCR0NoRC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Fibre Channel Drive, RAID0,",
                        capabilityName = "ThinVCpyFCR0NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinVCpyFCR0RC",
                        capabilityDetail = "Thin Provisioned, Virtual Copy, Fibre Channel Drive, RAID0, Remote Protected",
                        capabilityName = "ThinVCpyFCR0RC"
                    },


                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseMxR6NoRC",
                        capabilityDetail = "Thin Provisioned, Base volume, Mixed Drive, RAID6,",
                        capabilityName = "ThinBaseMxR6NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseMxR6RC",
                        capabilityDetail = "Thin Provisioned, Base volume, Mixed Drive, RAID6, Remote Protected",
                        capabilityName = "ThinBaseMxR6RC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseMxR5NoRC",
                        capabilityDetail = "Thin Provisioned, Base volume, Mixed Drive, RAID5,",
                        capabilityName = "ThinBaseMxR5NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseMxR5RC",
                        capabilityDetail = "Thin Provisioned, Base volume, Mixed Drive, RAID5, Remote Protected",
                        capabilityName = "ThinBaseMxR5RC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseMxR1NoRC",
                        capabilityDetail = "Thin Provisioned, Base volume, Mixed Drive, RAID1,",
                        capabilityName = "ThinBaseMxR1NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseMxR1RC",
                        capabilityDetail = "Thin Provisioned, Base volume, Mixed Drive, RAID1, Remote Protected",
                        capabilityName = "ThinBaseMxR1RC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseMxR0NoRC",
                        capabilityDetail = "Thin Provisioned, Base volume, Mixed Drive, RAID0,",
                        capabilityName = "ThinBaseMxR0NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseMxR0RC",
                        capabilityDetail = "Thin Provisioned, Base volume, Mixed Drive, RAID0, Remote Protected",
                        capabilityName = "ThinBaseMxR0RC"
                    },

                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseSSDR6NoRC",
                        capabilityDetail = "Thin Provisioned, Base volume, Solid State Drive, RAID6,",
                        capabilityName = "ThinBaseSSDR6NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseSSDR6RC",
                        capabilityDetail = "Thin Provisioned, Base volume, Solid State Drive, RAID6, Remote Protected",
                        capabilityName = "ThinBaseSSDR6RC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseSSDR5NoRC",
                        capabilityDetail = "Thin Provisioned, Base volume, Solid State Drive, RAID5,",
                        capabilityName = "ThinBaseSSDR5NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseSSDR5RC",
                        capabilityDetail = "Thin Provisioned, Base volume, Solid State Drive, RAID5, Remote Protected",
                        capabilityName = "ThinBaseSSDR5RC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseSSDR1NoRC",
                        capabilityDetail = "Thin Provisioned, Base volume, Solid State Drive, RAID1,",
                        capabilityName = "ThinBaseSSDR1NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseSSDR1RC",
                        capabilityDetail = "Thin Provisioned, Base volume, Solid State Drive, RAID1, Remote Protected",
                        capabilityName = "ThinBaseSSDR1RC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseSSDR0NoRC",
                        capabilityDetail = "Thin Provisioned, Base volume, Solid State Drive, RAID0,",
                        capabilityName = "ThinBaseSSDR0NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseSSDR0RC",
                        capabilityDetail = "Thin Provisioned, Base volume, Solid State Drive, RAID0, Remote Protected",
                        capabilityName = "ThinBaseSSDR0RC"
                    },


                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseNLR6NoRC",
                        capabilityDetail = "Thin Provisioned, Base volume, Nearline Drive, RAID6,",
                        capabilityName = "ThinBaseNLR6NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseNLR6RC",
                        capabilityDetail = "Thin Provisioned, Base volume, Nearline Drive, RAID6, Remote Protected",
                        capabilityName = "ThinBaseNLR6RC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseNLR5NoRC",
                        capabilityDetail = "Thin Provisioned, Base volume, Nearline Drive, RAID5,",
                        capabilityName = "ThinBaseNLR5NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseNLR5RC",
                        capabilityDetail = "Thin Provisioned, Base volume, Nearline Drive, RAID5, Remote Protected",
                        capabilityName = "ThinBaseNLR5RC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseNLR1NoRC",
                        capabilityDetail = "Thin Provisioned, Base volume, Nearline Drive, RAID1,",
                        capabilityName = "ThinBaseNLR1NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseNLR1RC",
                        capabilityDetail = "Thin Provisioned, Base volume, Nearline Drive, RAID1, Remote Protected",
                        capabilityName = "ThinBaseNLR1RC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseNLR0NoRC",
                        capabilityDetail = "Thin Provisioned, Base volume, Nearline Drive, RAID0,",
                        capabilityName = "ThinBaseNLR0NoRC"
                    },
                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseNLR0RC",
                        capabilityDetail = "Thin Provisioned, Base volume, Nearline Drive, RAID0, Remote Protected",
                        capabilityName = "ThinBaseNLR0RC"
                    },

                new StorageCapability
                    {
                        uniqueIdentifier = "ThinBaseFCR6NoRC",
                        capabilityDetail = "Thin Provisioned, Base volume, Fibre Channel Drive, RAID6,",
                        capabilityName = "ThinBaseFCR6NoRC"
                    }
    });
            return response;
        }

        #endregion
        #region queryCapabilityMetadata
        /// <summary>
        /// Builds the capability schema: four categories, Performance, Snapshot, backup and
        /// HighAvailability, wrapped in one CapabilitySchema with schemaId
        /// "com.vmware.storage.policy", _spbmNamespaceInfo and _spbmVendorInfo. The request is
        /// ignored, and a new object tree is built on every call.
        /// </summary>
        public queryCapabilityMetadataResponse queryCapabilityMetadata(
            queryCapabilityMetadataRequest request)
        {
            // Performance holds four numeric capabilities: readOPS, writeOPS, readLatency and
            // writeLatency. Each has one property with the same id, typed XSD_LONG inside
            // VMW_RANGE, so a policy constrains it with a min and max, as queryCapabilityProfile
            // does for readOPS.
            var performance = new CapabilityMetadataPerCategory 
                {
                    category = "Performance",
                    capabilityMetadata = new []
                    {
                        new CapabilityMetadata
                        {
                            // allowMultipleConstraints false permits a single constraint per
                            // capability. The capability's summary repeats its property's summary,
                            // so the same key, label and text appear twice and both copies must be
                            // edited together.
                            allowMultipleConstraints = false,
                            capabilityId =
                                new CapabilityId
                                    {
                                        id = "readOPS", 
                                        @namespace = "com.vmware.vim.sampleprovider"
                                    },
                            mandatory = false, 
                            propertyMetadata =
                                new[]
                                    {
                                        new PropertyMetadata
                                            {
                                                // The property id matches the capability id, and
                                                // queryCapabilityProfile's PropertyInstance uses
                                                // this same id, "readOPS".
                                                id = "readOPS",
                                                mandatory = false,
                                                summary =
                                                    new ExtendedElementDescription
                                                        {
                                                            key = "vvol.capabilitymetadata.propertymetadata.summary.readOPS",
                                                            label = "readOPS",
                                                            messageCatalogKeyPrefix = "vvol.capabilitymetadata.propertymetadata.summary.readOPS",
                                                            summary = "Read Operations per second"
                                                        },
                                                type = new GenericTypeInfo
                                                    {
                                                        typeName = "XSD_LONG",
                                                        genericTypeName = "VMW_RANGE"
                                                    }
                                            
                                            }
                                    },
                            summary = new ExtendedElementDescription
                                        {
                                            key = "vvol.capabilitymetadata.propertymetadata.summary.readOPS",
                                            label = "readOPS",
                                            messageCatalogKeyPrefix = "vvol.capabilitymetadata.propertymetadata.summary.readOPS",
                                            summary = "Read Operations per second"
                                        }
                        },

                        new CapabilityMetadata
                        {
                            allowMultipleConstraints = false,
                            capabilityId =
                                new CapabilityId
                                    {
                                        id = "writeOPS", 
                                        @namespace = "com.vmware.vim.sampleprovider"
                                    },
                            hint = true, 
                            mandatory = false, 
                            propertyMetadata =
                                new[]
                                    {
                                        new PropertyMetadata
                                            {
                                                // Same shape as readOPS, but the capability above
                                                // sets hint to true.
                                                id = "writeOPS",
                                                mandatory = false,
                                                summary =
                                                    new ExtendedElementDescription
                                                        {
                                                            key = "vvol.capabilitymetadata.propertymetadata.summary.writeOPS",
                                                            label = "writeOPS",
                                                            messageCatalogKeyPrefix = "vvol.capabilitymetadata.propertymetadata.summary.writeOPS",
                                                            summary = "Write Operations per second"
                                                        },
                                                type = new GenericTypeInfo
                                                    {
                                                        typeName = "XSD_LONG",
                                                        genericTypeName = "VMW_RANGE"
                                                    }
                                            }
                                    },
                            summary = new ExtendedElementDescription
                                        {
                                            key = "vvol.capabilitymetadata.propertymetadata.summary.writeOPS",
                                            label = "writeOPS",
                                            messageCatalogKeyPrefix = "vvol.capabilitymetadata.propertymetadata.summary.writeOPS",
                                            summary = "Write Operations per second"
                                        }
                        },
                        new CapabilityMetadata
                        {
                            allowMultipleConstraints = false,
                            capabilityId =
                                new CapabilityId
                                    {
                                        id = "readLatency", 
                                        @namespace = "com.vmware.vim.sampleprovider"
                                    },
                            hint = false, 
                            mandatory = false, 
                            propertyMetadata =
                                new[]
                                    {
                                        new PropertyMetadata
                                            {
                                                // Latency is described as a mean in nanoseconds,
                                                // with the same XSD_LONG range type as the operation
                                                // counts.
                                                id = "readLatency",
                                                mandatory = false,
                                                summary =
                                                    new ExtendedElementDescription
                                                        {
                                                            key = "vvol.capabilitymetadata.propertymetadata.summary.readLatency",
                                                            label = "readLatency",
                                                            messageCatalogKeyPrefix = "vvol.capabilitymetadata.propertymetadata.summary.readLatency",
                                                            summary = "Mean read latency in nanoseconds"
                                                        },
                                                type = new GenericTypeInfo
                                                    {
                                                        typeName = "XSD_LONG",
                                                        genericTypeName = "VMW_RANGE"
                                                    }
                                            }
                                    },
                            summary = new ExtendedElementDescription
                                        {
                                            key = "vvol.capabilitymetadata.propertymetadata.summary.readLatency",
                                            label = "readLatency",
                                            messageCatalogKeyPrefix = "vvol.capabilitymetadata.propertymetadata.summary.readLatency",
                                            summary = "Mean read latency in nanoseconds"
                                        }
                        },
                        new CapabilityMetadata
                        {
                            allowMultipleConstraints = false,
                            capabilityId =
                                new CapabilityId
                                    {
                                        id = "writeLatency",
                                        @namespace = "com.vmware.vim.sampleprovider"
                                    },
                            mandatory = false, 
                            propertyMetadata =
                                new[]
                                    {
                                        new PropertyMetadata
                                            {
                                                // Last Performance capability; writeLatency mirrors
                                                // readLatency.
                                                id = "writeLatency",
                                                mandatory = false,
                                                summary =
                                                    new ExtendedElementDescription
                                                        {
                                                            key = "vvol.capabilitymetadata.propertymetadata.summary.writeLatency",
                                                            label = "writeLatency",
                                                            messageCatalogKeyPrefix = "vvol.capabilitymetadata.propertymetadata.summary.writeLatency",
                                                            summary = "Mean write latency in nanoseconds"
                                                        },
                                                type = new GenericTypeInfo
                                                    {
                                                        typeName = "XSD_LONG",
                                                        genericTypeName = "VMW_RANGE"
                                                    }
                                            }
                                    },
                            summary = new ExtendedElementDescription
                                        {
                                            key = "vvol.capabilitymetadata.propertymetadata.summary.writeLatency",
                                            label = "writeLatency",
                                            messageCatalogKeyPrefix = "vvol.capabilitymetadata.propertymetadata.summary.writeLatency",
                                            summary = "Mean write latency in nanoseconds"
                                        }
                        }
                    }
                };


            // Snapshot has one boolean capability, typed with a plain TypeInfo XSD_BOOLEAN rather
            // than a generic type, so policies set it to true or false.
            var snapshot = new CapabilityMetadataPerCategory
                {
                    category = "Snapshot",
                    capabilityMetadata =
                            new[]
                                {
                                    new CapabilityMetadata
                                        {
                                            // As in Performance, only one constraint is allowed,
                                            // and the capability is not mandatory.
                                            allowMultipleConstraints = false,
                                            capabilityId =
                                                new CapabilityId
                                                    {
                                                        id = "snapshot",
                                                        @namespace = "com.vmware.vim.sampleprovider"
                                                    },
                                            mandatory = false,
                                            propertyMetadata =
                                                new[]
                                                    {
                                                        new PropertyMetadata
                                                            {
                                                                // The property id "snapshot" matches the capability
                                                                // id, and the same key is used for both summaries.
                                                                id = "snapshot",
                                                                mandatory = false,
                                                                summary =
                                                                    new ExtendedElementDescription
                                                                        {
                                                                            key = "vvol.capabilitymetadata.propertymetadata.summary.snapshot",
                                                                            label = "snapshot",
                                                                            messageCatalogKeyPrefix = "vvol.capabilitymetadata.propertymetadata.summary.snapshot",
                                                                            summary = "snapshot"
                                                                        },
                                                                type = new TypeInfo
                                                                    {
                                                                        typeName = "XSD_BOOLEAN"
                                                                    }
                                                            }
                                                    },
                                            summary = new ExtendedElementDescription
                                                        {
                                                            key = "vvol.capabilitymetadata.propertymetadata.summary.snapshot",
                                                            label = "snapshot",
                                                            messageCatalogKeyPrefix = "vvol.capabilitymetadata.propertymetadata.summary.snapshot",
                                                            summary = "snapshot"
                                                        }
                                        }
                                }
                };

            // The backup category is written in lower case. Its CapabilityMetadata sets only
            // capabilityId, propertyMetadata and summary; allowMultipleConstraints and mandatory
            // are left at their defaults there, while the property itself sets mandatory false.
            var backup = new CapabilityMetadataPerCategory
            {
                category = "backup",
                capabilityMetadata =
                        new[]
                            {
                                new CapabilityMetadata
                                    {
                                        // Capability id "backup" in the shared sample namespace.
                                        capabilityId = new CapabilityId
                                            {
                                                id = "backup", 
                                                @namespace = "com.vmware.vim.sampleprovider"
                                            },
                                        propertyMetadata =
                                                new[]
                                                    {
                                                         new PropertyMetadata
                                                            {
                                                                // allowedValue holds one DiscreteSet of three
                                                                // TimeSpan choices: 300, 600 and 900 seconds, that
                                                                // is 5, 10 and 15 minutes. The VMW_DISCRETESET
                                                                // generic type over VMW_TIMESPAN, declared further
                                                                // down, describes this shape.
                                                                allowedValue =
                                                                        new object[]
                                                                            {
                                                                                new DiscreteSet
                                                                                    {
                                                                                        // The DiscreteSet values are typed as object, so
                                                                                        // each element must be a type the serializer knows
                                                                                        // how to write, here Types20.TimeSpan.
                                                                                        values =
                                                                                                new object[]
                                                                                                    {
                                                                                                        new Types20.TimeSpan
                                                                                                            {
                                                                                                                // All three choices use the unit "SECONDS". The
                                                                                                                // defaultValue below repeats the first choice of 300
                                                                                                                // seconds, and requirementsTypeHint is set to match
                                                                                                                // the VMW_TIMESPAN type.
                                                                                                                unit = "SECONDS",
                                                                                                                value = 300
                                                                                                            },
                                                                                                        new Types20.TimeSpan
                                                                                                            {
                                                                                                                unit =
                                                                                                                    "SECONDS",
                                                                                                                value = 600
                                                                                                            },
                                                                                                        new Types20.TimeSpan
                                                                                                            {
                                                                                                                unit =
                                                                                                                    "SECONDS",
                                                                                                                value = 900
                                                                                                            }
                                                                                                    }
                                                                                    }
                                                                            },
                                                                defaultValue = new Types20.TimeSpan
                                                                    {
                                                                        unit = "SECONDS",
                                                                        value = 300
                                                                    },
                                                                hint = false,
                                                                id = "backup",
                                                                mandatory = false,
                                                                requirementsTypeHint = "VMW_TIMESPAN",
                                                                summary =
                                                                    new ExtendedElementDescription
                                                                        {
                                                                            key = "vvol.capabilitymetadata.propertymetadata.summary.backup",
                                                                            label = "backup",
                                                                            messageCatalogKeyPrefix = "vvol.capabilitymetadata.propertymetadata.summary.backup",
                                                                            summary = "backup"
                                                                        },
                                                                type = new GenericTypeInfo
                                                                    {
                                                                        typeName = "VMW_TIMESPAN",
                                                                        genericTypeName = "VMW_DISCRETESET"
                                                                    }
                                                            }
                                                    },
                                        summary = new ExtendedElementDescription
                                                        {
                                                            key = "vvol.capabilitymetadata.propertymetadata.summary.backup",
                                                            label = "backup",
                                                            messageCatalogKeyPrefix = "vvol.capabilitymetadata.propertymetadata.summary.backup",
                                                            summary = "backup"
                                                        }
                                    }
                            }
            };

            // HighAvailability has the same structure as the Snapshot category: one non-mandatory
            // boolean capability with the id highAvailability.
            var availability = new CapabilityMetadataPerCategory
            {
                category = "HighAvailability",
                capabilityMetadata =
                        new[]
                            {
                                new CapabilityMetadata
                                    {
                                        // allowMultipleConstraints and mandatory are both set to
                                        // false, as in Snapshot.
                                        allowMultipleConstraints = false,
                                        capabilityId = new CapabilityId 
                                            {
                                                id = "highAvailability", 
                                                @namespace = "com.vmware.vim.sampleprovider"
                                            },
                                        mandatory = false,
                                        propertyMetadata =
                                                new[]
                                                    {
                                                        new PropertyMetadata
                                                            {
                                                                // The property id equals the capability id, as for
                                                                // every capability in this schema.
                                                                id = "highAvailability",
                                                                mandatory = false,
                                                                summary =
                                                                    new ExtendedElementDescription
                                                                        {
                                                                            key = "vvol.capabilitymetadata.propertymetadata.summary.highAvailability",
                                                                            label = "highAvailability",
                                                                            messageCatalogKeyPrefix = "vvol.capabilitymetadata.propertymetadata.summary.highAvailability",
                                                                            summary = "highAvailability"
                                                                        },
                                                                type = new TypeInfo
                                                                    {
                                                                        typeName = "XSD_BOOLEAN"
                                                                    }
                                                            }
                                                    },
                                        summary = new ExtendedElementDescription
                                                        {
                                                            key = "vvol.capabilitymetadata.propertymetadata.summary.highAvailability",
                                                            label = "highAvailability",
                                                            messageCatalogKeyPrefix = "vvol.capabilitymetadata.propertymetadata.summary.highAvailability",
                                                            summary = "highAvailability"
                                                        }
                                    }
                            }
            };

            // The response carries one schema. Its categories are listed in the order performance,
            // snapshot, backup, availability.
            var schema = new[] {
                new CapabilitySchema
                {
                    // The namespace and vendor info come from the fields shared with the provider
                    // description. _spbmVendorInfo is the instance-level copy.
                    capabilityMetadataPerCategory = new[]
                        {
                            performance,
                            snapshot,
                            backup,
                            availability
                        },
                    namespaceInfo = _spbmNamespaceInfo,
                    schemaId = "com.vmware.storage.policy",
                    vendorInfo = _spbmVendorInfo
                }
                };


            // The schema array is passed straight to the response constructor.
            var response = new queryCapabilityMetadataResponse(schema);
            return response;
        }

        #endregion
        #region queryCapabilityProfile
        /// <summary>
        /// Returns one stored profile, gold-readOPS, whose single sub-profile constrains readOPS.
        /// Its profileId is the same string that queryCapabilityProfileForResource associates with
        /// the container and that spaceStatsForStorageContainer reports as objectId when a profile
        /// is passed. The request is not read.
        /// </summary>
        public queryCapabilityProfileResponse queryCapabilityProfile(
            queryCapabilityProfileRequest request)
        {
            // The profile carries generationId 0 and fixed creation and update stamps, so repeated
            // calls return identical content.
            var schema = new StorageProfile
                             {
                                 constraints =
                                         new CapabilityConstraints
                                             {
                                                 subProfiles = new[]
                                                    {
                                                        new SubProfile
                                                            {
                                                                // The sub-profile holds a single capability instance
                                                                // with one constraint and one property value.
                                                                capability = new []
                                                                    {
                                                                        new CapabilityInstance
                                                                        {
                                                                            capabilityId =
                                                                                    new CapabilityId
                                                                                        {
                                                                                            id = "readOPS",
                                                                                            @namespace = "com.vmware.vim.sampleprovider"
                                                                                        },
                                                                            constraint =
                                                                                    new[]
                                                                                        {
                                                                                            new ConstraintInstance
                                                                                                {
                                                                                                    propertyInstance = new []
                                                                                                        {
                                                                                                            new PropertyInstance
                                                                                                                {
                                                                                                                    // The value is a Range with min 0 and max 10000 read
                                                                                                                    // operations per second, matching the VMW_RANGE over
                                                                                                                    // XSD_LONG that queryCapabilityMetadata declares for
                                                                                                                    // readOPS.
                                                                                                                    id = "readOPS",
                                                                                                                    value =
                                                                                                                        new Range
                                                                                                                            {
                                                                                                                                max = 10000,
                                                                                                                                min = 0
                                                                                                                            }
                                                                                                                }
                                                                                                        }
                                                                                                }
                                                                                        }
                                                                        }
                                                                     },
                                                                name = "gold-readOPS"
                                                            }
                                                    }
                                             },
                                 createdBy = "VMware Inc",
                                 creationTime = Convert.ToDateTime("2014-02-13T01:31:31.647+00:00"),
                                 description = "capability profile with readOPS",
                                 generationId = 0,
                                 lastUpdatedBy = "VMware",
                                 lastUpdatedTime = Convert.ToDateTime("2014-02-13T01:31:31.648+00:00"),
                                 name = "gold-readOPS",
                                 profileId = "366ed93a-88f3-44be-b9f1-56e9bc017f4f"
                             };

            var response = new queryCapabilityProfileResponse(new[] { schema });
            return response;
        }
        #endregion
        #region defaultprofile
        /// <summary>
        /// Returns an empty response, so no default profile is reported for any container.
        /// </summary>
        public queryDefaultProfileForStorageContainerResponse queryDefaultProfileForStorageContainer(
            queryDefaultProfileForStorageContainerRequest request)
        {
            var response = new queryDefaultProfileForStorageContainerResponse();
            return response;
        }

        #endregion
        #region QueryCapablityProfileAssociation
        /// <summary>
        /// Associates the gold-readOPS profile with the storage container, whatever resource the
        /// request names.
        /// </summary>
        public queryCapabilityProfileForResourceResponse queryCapabilityProfileForResource(
            queryCapabilityProfileForResourceRequest request)
        {
            var response = new queryCapabilityProfileForResourceResponse(new [] 
                {
                    new ResourceAssociation
                        {
                            // This profileId must match the one returned by queryCapabilityProfile
                            // for the association to point at a known profile.
                            profileId = "366ed93a-88f3-44be-b9f1-56e9bc017f4f",
                            resourceId = _storageContainer.uniqueIdentifier
                        }
                });
            return response;
        }

        #endregion
        #region setPEContext
        /// <summary>
        /// Accepts the protocol-endpoint context and does nothing with it.
        /// </summary>
        public void setPEContext(setPEContextRequest request)
        {

        }

        #endregion
        #region spaceStatsForStorageContainer
        /// <summary>
        /// Returns space statistics for the one known container, choosing between two fixed sets of
        /// figures by whether a capability profile id is passed. Any other containerId leaves
        /// result null, and the response then holds a single null element.
        /// </summary>
        public spaceStatsForStorageContainerResponse spaceStatsForStorageContainer(
            spaceStatsForStorageContainerRequest request)
        {
            // Starts as null; only the branch for the matching container replaces it.
            ContainerSpaceStats result = null;
            // NOTE: The values have to be always within the storage container range!

            if (request.containerId.Equals(_storageContainer.uniqueIdentifier))
            {
                // A null or empty profile list selects the container-wide figures below, and a
                // non-empty list selects these per-profile figures. In both branches free plus
                // used equals the limit of 53246: 47094 + 6152 here and 53238 + 8 below.
                if (request.capabilityProfileId != null && request.capabilityProfileId.Length > 0)
                {
                    // Profile is passed like trial, return other values
                    result = new ContainerSpaceStats
                        {
                            logicalFree = 47094,
                            logicalLimit = 53246,
                            logicalUsed = 6152,
                            objectId = "366ed93a-88f3-44be-b9f1-56e9bc017f4f",
                            physicalFree = 47094,
                            physicalTotal = 53246,
                            physicalUsed = 6152
                        };
                }
                else
                {
                    // Here objectId is the container id, whereas the profile branch reports the
                    // profile id.
                    result = new ContainerSpaceStats
                        {
                            logicalFree = 53238,
                            logicalLimit = 53246,
                            logicalUsed = 8,
                            objectId = _storageContainer.uniqueIdentifier,
                            physicalFree = 53238,
                            physicalTotal = 53246,
                            physicalUsed = 8
                        };
                }
                // The numbers should be like in the queryStorageContainer() method to avoid exception
            }

            // Both branches end here, with the result wrapped in a one-element array.
            var response = new spaceStatsForStorageContainerResponse(new[] {result});
           
            return response;


        }

        #endregion
        #region spaceStatsForVirtualVolume
        /// <summary>
        /// Reports space for the first requested vvolId only; further ids in the request are not
        /// read. A missing volume raises FaultException&lt;NotFound&gt; with an English reason
        /// text.
        /// </summary>
        public spaceStatsForVirtualVolumeResponse spaceStatsForVirtualVolume(
            spaceStatsForVirtualVolumeRequest request)
        {
            // Checking the key first means the indexer below cannot throw KeyNotFoundException for
            // this id.
            if (!_vvolInfoList.ContainsKey(request.vvolId[0]))
            {
                var faultReason = new FaultReason(new FaultReasonText(String.Format("Virtual Volume with with vvolId={0} was not found.",
                    request.vvolId[0]), "en"));
                throw new FaultException<NotFound>(new NotFound(), faultReason);
            }
            var virtualVolumeInfo = _vvolInfoList[request.vvolId[0]];
            var vvolTypeStr = virtualVolumeInfo.getMetadataParameterValue("VMW_VVolType");
            // The VMW_VVolType metadata value is parsed case-sensitively into
            // VirtualVolumeTypeEnum. A missing or unknown value makes Enum.Parse throw, and a
            // parsed type with no entry in _miverelDeviceIdList raises KeyNotFoundException on the
            // lookup below.
            var vvolTypeEnum = (VirtualVolumeTypeEnum)Enum.Parse(typeof(VirtualVolumeTypeEnum), vvolTypeStr);
            long committedSpaceInMB;
            // Element [2] of the type's device entry is the size in MB: a VMDK volume gets 4096, a
            // CONFIG volume 2048 and a SWAP volume 4096. If the text does not parse, TryParse
            // leaves the value at 0.
            long.TryParse(_miverelDeviceIdList[vvolTypeEnum][2], out committedSpaceInMB);
            
            // committed and logical both take that size; unshared is 0 with unsharedValid false.
            var response = new spaceStatsForVirtualVolumeResponse(new[] { new SpaceStats
                {
                    committed = committedSpaceInMB, 
                    logical = committedSpaceInMB,
                    objectId = virtualVolumeInfo.vvolId,
                    unshared = 0, 
                    unsharedValid = false
                } });

            return response;
        }

        #endregion

        #region virtualVolume
        #region bind
        /// <summary>
        /// bindVirtualVolume WebMethod
        /// </summary>
        /// <param name="request">Contains vVol id</param>
        /// <returns>Structure defines searched vVol by WWN and Uid</returns>
        /// <exception cref="NotFound">Exception</exception>
        public bindVirtualVolumeResponse bindVirtualVolume(bindVirtualVolumeRequest request)
        {
            // Each volume of the batch is bound and gets its handle.
            var handleResults = new List<BatchVirtualVolumeHandleResult>();
            foreach (var vvolId in request.vvolId)
            {
                // The first unknown id aborts the whole batch with FaultException<NotFound>.
                // Handles already collected for earlier ids are discarded, because the response is
                // built only after the loop.
                if (!_vvolInfoList.ContainsKey(vvolId))
                {
                    var faultReason = new FaultReason(new FaultReasonText(String.Format("Virtual Volume with with vvolId={0} was not found.",
                        vvolId), "en"));
                    throw new FaultException<NotFound>(new NotFound(),faultReason);
                }

                var vvolInfo = _vvolInfoList[vvolId];
                var vvolTypeStr = vvolInfo.getMetadataParameterValue("VMW_VVolType");
                // The same case-sensitive type parsing as in spaceStatsForVirtualVolume, with the
                // same exceptions for a missing, unknown or unlisted type.
                var vvolTypeEnum = (VirtualVolumeTypeEnum)Enum.Parse(typeof(VirtualVolumeTypeEnum), vvolTypeStr);
                // Element [1] of the device entry becomes the handle's vvolSecondaryId, so all
                // volumes of one type share the same secondary id. Element [2], parsed next, is
                // the logical size in MB, as in spaceStatsForVirtualVolume.
                var deviceId = _miverelDeviceIdList[vvolTypeEnum][1];
                long committedSpaceInMB;
                long.TryParse(_miverelDeviceIdList[vvolTypeEnum][2], out committedSpaceInMB);

                // Each handle uses the volume id as its uniqueIdentifier and points at the single
                // protocol endpoint through peInBandId.lunId. Results keep the order of
                // request.vvolId. Nothing is recorded about the binding.
                handleResults.Add(new BatchVirtualVolumeHandleResult
                                      {
                                          vvolHandle =
                                                  new VirtualVolumeHandle
                                                      {
                                                          uniqueIdentifier = vvolInfo.vvolId,
                                                          peInBandId =
                                                                new ProtocolEndpointInbandId
                                                                    {
                                                                        lunId = _protocolEndpoint.uniqueIdentifier,
                                                                        protocolEndpointType = ProtocolEndpointTypeEnum.SCSI.ToString()
                                                                    },
                                                          vvolSecondaryId = deviceId
                                                      },
                                          vvolId = vvolInfo.vvolId,
                                          vvolLogicalSize = committedSpaceInMB
                                      });
            }

            var response = new bindVirtualVolumeResponse(handleResults.ToArray());

            return response;
        }

        #endregion
        /// <summary>
        /// unbindVirtualVolume WebMethod
        /// </summary>
        /// <param name="request">Contains vVol handle</param>
        /// <returns></returns>
        public unbindVirtualVolumeResponse unbindVirtualVolume(unbindVirtualVolumeRequest request)
        {
            // Returns one BatchReturnStatus carrying the first handle's uniqueIdentifier; further
            // handles are not read. No volume state changes, since bindVirtualVolume stores
            // nothing that would need undoing.
            var response = new unbindVirtualVolumeResponse(
                new[]
                    {
                        new BatchReturnStatus
                            {
                                uniqueId = request.vvolHandle[0].uniqueIdentifier
                            }
                    });

            return response;
        }
        #region protocolendpoint
        /// <summary>
        /// Returns only the endpoint id, whatever array the request names.
        /// </summary>
        public queryProtocolEndpointForArrayResponse queryProtocolEndpointForArray(
            queryProtocolEndpointForArrayRequest request)
        {
            var response = new queryProtocolEndpointForArrayResponse(new [] { _protocolEndpoint.uniqueIdentifier });
            return response;
        }
        /// <summary>
        /// Returns the single endpoint object without reading the request.
        /// </summary>
        public queryProtocolEndpointResponse queryProtocolEndpoint(queryProtocolEndpointRequest request)
        {
            var response = new queryProtocolEndpointResponse(new[]
                {
                    _protocolEndpoint
                }
                );

            return response;
        }
        #endregion

        #region setStorageContainerContext
        /// <summary>
        /// Returns the fixed string "iscsicookie" as the storage container context without reading
        /// the request.
        /// </summary>
        public setStorageContainerContextResponse setStorageContainerContext(
            setStorageContainerContextRequest request)
        {
            var response = new setStorageContainerContextResponse("iscsicookie");
            return response;
        }


        #endregion
        #region queryVirtualVolume
        /// <summary>
        /// Returns the ids of all volumes whose metadata matches every search constraint, a logical
        /// AND. A constraint fails when the volume has no value for the key or when the value
        /// differs. An empty constraint list lets every volume through.
        /// </summary>
        public queryVirtualVolumeResponse queryVirtualVolume(queryVirtualVolumeRequest request)
        {
            var vvolDictionary = new List<string>();
            // Enumerates every stored volume; the order of the result follows the dictionary's
            // enumeration order.
            foreach (KeyValuePair<string, VirtualVolumeInfo> vvol in _vvolInfoList)
            {
                 bool passed = true;
                 // The loop keeps checking after a failure, but passed never returns to true, so
                 // the outcome is the same as stopping at the first mismatch. Example: with the
                 // constraints VMW_VVolType=VMDK and a second key the volume lacks, that volume is
                 // rejected even if its type matches.
                 foreach (var constraint in request.searchConstraint)
                 { 
                     string metadataValue = vvol.Value.getMetadataParameterValue(constraint.key);
                     // A null or empty stored value counts as a mismatch before Equals is reached,
                     // so an empty constraint value can never match.
                     if (String.IsNullOrEmpty(metadataValue) || !constraint.value.Equals(metadataValue))
                     {
                         passed = false;
                     }
                 }
                 if (passed) { vvolDictionary.Add(vvol.Value.vvolId); }
            }

            // When nothing matches, the response is built with no arguments rather than with an
            // empty array.
            if (vvolDictionary.Count == 0)
            {
                //Return an empty response. No searched data
                var emptyResponse = new queryVirtualVolumeResponse();
                return emptyResponse;
            }

            var response = new queryVirtualVolumeResponse(vvolDictionary.ToArray());
            return response;
        }
        #endregion
        #region queryVirtualVolumeInfo
        /// <summary>
        /// queryVirtualVolumeInfo WebMethod
        /// </summary>
        /// <param name="request">Contains vVol id</param>
        /// <returns></returns>
        /// <exception cref="NotFound">Exception</exception>
        public queryVirtualVolumeInfoResponse queryVirtualVolumeInfo(queryVirtualVolumeInfoRequest request)
        {
            // Only the first requested id is looked up and returned; an unknown id raises
            // FaultException<NotFound> before the dictionary is indexed.
            if (!_vvolInfoList.ContainsKey(request.vvolId[0]))
            {
                var faultReason = new FaultReason(new FaultReasonText(String.Format("Virtual Volume with with vvolId={0} was not found.",
                    request.vvolId[0]), "en"));
                throw new FaultException<NotFound>(new NotFound(), faultReason);
            }

            var vvolInfo = _vvolInfoList[request.vvolId[0]];

            var response = new queryVirtualVolumeInfoResponse(new[] {
                    vvolInfo
                }
            );

            return response;
        }
        #endregion

        #region createVirtualVolume
        /// <summary>
        /// Creates the volume entry at once and returns a task that still reports it as running.
        /// The volume is stored under its new id before the task exists, so queryVirtualVolume and
        /// bindVirtualVolume can find it even before getTaskUpdate is called. request.metadata is
        /// attached as given; no other request field is read.
        /// </summary>
        public createVirtualVolumeResponse createVirtualVolume(createVirtualVolumeRequest request)
        {
            //Creation Vvol
            #region Temp. Store vvol
            // Fill in the volume metadata
            var newVolumeInfo = new VirtualVolumeInfo {metadata = request.metadata};
            // The VMW_VVolType metadata entry selects the device entry. It must parse
            // case-sensitively to an enum name that has an entry in _miverelDeviceIdList, or
            // creation throws before anything is stored.
            var vvolTypeStr = newVolumeInfo.getMetadataParameterValue("VMW_VVolType");
            var vvolTypeEnum = (VirtualVolumeTypeEnum)Enum.Parse(typeof(VirtualVolumeTypeEnum),vvolTypeStr);
            // The type's device id, made unique per volume
            newVolumeInfo.uniqueIdentifier = String.Format("{0}_{1}", _miverelDeviceIdList[vvolTypeEnum][0],
                                                           Guid.NewGuid().ToString());
            // vvolId equals uniqueIdentifier: element [0] of the type's device entry, an
            // underscore and a new GUID. The GUID keeps the Add below from hitting an existing
            // key, which Dictionary.Add would reject with ArgumentException.
            newVolumeInfo.vvolId = newVolumeInfo.uniqueIdentifier;
            // Store vvol metadata
             _vvolInfoList.Add(newVolumeInfo.vvolId, newVolumeInfo);
            #endregion
            #region Create Task
            // The task starts as running at progress 10. Its name comes from GetCurrentMethod, and
            // plannedVvolId holds the new volume's id, which getTaskUpdate later copies into
            // result. taskId is the array id, "_task_" and a new GUID.
            var taskInfo = new TaskInfo
                               {
                                   arrayId = _arrayUniqueNumber,
                                   estimatedTimeToComplete = Convert.ToDateTime(
                                       "1970-01-01T00:00:00.000+00:00"),
                                   name = GetCurrentMethod(),
                                   progress = 10,
                                   startTime = DateTime.Now,
                                   taskId = String.Format("{0}_task_{1}", _arrayUniqueNumber, 
                                                          Guid.NewGuid().ToString()),
                                   taskState = TaskStateEnum.running.ToString(),
                                   plannedVvolId = newVolumeInfo.vvolId
                               };

            //Store task
            _taskList.Add(taskInfo.taskId, taskInfo); 
            #endregion

            // The response carries the task, not the volume id. The client learns the id from the
            // task's result once getTaskUpdate marks it successful.
            var response = new createVirtualVolumeResponse(taskInfo);

            return response;
        }


        #endregion
        #region deleteVirtualVolume
        /// <summary>
        /// This WebMethod deletes a VVol with the specified id.
        /// </summary>
        /// <param name="request">vVol id</param>
        public void deleteVirtualVolume(deleteVirtualVolumeRequest request)
        {
            // Removing an id that is not stored leaves the dictionary unchanged without raising
            // anything. Tasks in _taskList are not touched.
            _vvolInfoList.Remove(request.vvolId);
        }

        #endregion
        #region updateVirtualVolumeMetaData WebMethod
        /// <summary>
        /// updateVirtualVolumeMetaData WebMethod
        /// </summary>
        /// <param name="request">vVol id and its metadata</param>

        public void updateVirtualVolumeMetaData(updateVirtualVolumeMetaDataRequest request)
        {
            #region Input param validation
            // An unknown id faults before any change. A known id has request.keyValuePair passed
            // to the stored volume's updateMetadata, and the entry stays in _vvolInfoList under
            // the same id.
            if (!_vvolInfoList.ContainsKey(request.vvolId))
            {
                var faultReason = new FaultReason(new FaultReasonText(String.Format("Virtual Volume with with vvolId={0} was not found.", 
                    request.vvolId), "en"));
                throw new FaultException<NotFound>(new NotFound(), faultReason);
            }
            #endregion

            // Update the VvolInfo
            _vvolInfoList[request.vvolId].updateMetadata(request.keyValuePair);
        }

        #endregion

        #region task
        /// <summary>
        /// getTaskUpdate WebMethod
        /// </summary>
        /// <param name="request">taskId</param>
        /// <returns>taskInfo object</returns>
        public getTaskUpdateResponse getTaskUpdate(getTaskUpdateRequest request)
        {
            // An unknown or already removed taskId gets a response built with no arguments instead
            // of a fault. A second query for a finished task takes this path, because finished
            // tasks are removed below.
            if (!_taskList.ContainsKey(request.taskId))
            {
                return new getTaskUpdateResponse();
            }

            var foundTaskInfo = _taskList[request.taskId];

            // We have to response this way because the task progression is too fast
            if(foundTaskInfo.name.Equals("createVirtualVolume"))
            {
                // A task named createVirtualVolume finishes on its first poll, with progress 100,
                // state success and result set to plannedVvolId. Trace: createVirtualVolume stores
                // the task as running at progress 10; the first getTaskUpdate rewrites it to
                // success and removes it; a second call then returns the empty response.
                foundTaskInfo.progress = 100;
                foundTaskInfo.taskState = TaskStateEnum.success.ToString();
                foundTaskInfo.result = foundTaskInfo.plannedVvolId;
            }

            // If the returned task is failed (or complete) delete it
            var taskState = (TaskStateEnum)Enum.Parse(typeof(TaskStateEnum), foundTaskInfo.taskState);
            // taskState is stored as text, so it is parsed back into TaskStateEnum. Only success
            // and error remove the task; a running task with any other name stays for later polls.
            if (taskState == TaskStateEnum.success || taskState == TaskStateEnum.error)
            {
                _taskList.Remove(request.taskId);
            }

            // The TaskInfo just removed from the dictionary is still returned on this call, so the
            // client sees the final state once.
            var response = new getTaskUpdateResponse(foundTaskInfo);

            return response;
        }

        #endregion
        #region ComplainceManagment
        /// <summary>
        /// Reports every query as compliant, with the current local time as checkTime. It reads
        /// only the first compliance entry's profileId and the first objectId of that entry, so a
        /// request without them cannot be answered.
        /// </summary>
        public queryComplianceResultResponse queryComplianceResult(queryComplianceResultRequest request)
        {
            var complianceResult = new ComplianceResult
                                       {
                                           checkTime = DateTime.Now,
                                           complianceStatus = ComplianceStatusEnum.compliant.ToString(),
                                           objectId = request.compliance[0].objectId[0],
                                           profileId = request.compliance[0].profileId,
                                           profileMismatch = false
                                       };

            var response = new queryComplianceResultResponse(new[]
                                                                 {
                                                                    complianceResult
                                                                 });

            return response;

        }
        #endregion
    
        #endregion
        #endregion
    }
}
