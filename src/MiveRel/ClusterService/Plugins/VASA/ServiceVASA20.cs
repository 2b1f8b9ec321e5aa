/*
 * Serves the version 2.0 storage-provider SOAP contract for a single storage array. Each operation
 * is answered from the shared VASAProviderPlugin.Instance (array, processors, containers,
 * profiles, protocol endpoints) and its ClusterService (virtual volumes, credentials, space
 * statistics), or from fixed values built in this class. A client first calls
 * registerCACertificatesAndCRLs, which checks a username and password and installs the client's CA
 * certificate. It then calls setContext, which opens a plugin session and returns its id in a
 * Set-Cookie header; every other implemented operation calls GetVasaSessionContext first and is
 * refused with an InvalidSession fault unless that cookie names a live session.
 * createVirtualVolume creates the volume at once but answers with a task kept in a static
 * dictionary, which getTaskUpdate completes and then removes, while operations that are not
 * implemented log their arguments and throw NotSupportedException.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Xml.Serialization;
using MiveRel.ClusterService.Common;
using MiveRel.ClusterService.Plugins.VASA.Mappers;
using MiveRel.ClusterService.Plugins.VASA.Requests;
using MiveRel.ClusterService.Plugins.VASA.Responses;
using MiveRel.ClusterService.Plugins.VASA.Types20;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using MiveRel.Utils.Log;
using Exception = System.Exception;

namespace MiveRel.ClusterService.Plugins.VASA
{
    /// <summary>
    /// The namespace sets the XML namespace of the service's messages, and XmlInclude registers
    /// Types20.Exception as a known type for XML serialization. Because of the using alias above, a
    /// bare Exception in the catch blocks means System.Exception, and the contract's exception type
    /// has to be written as Types20.Exception.
    /// </summary>
    [ServiceBehavior(Namespace = "http://com.vmware.vim.vasa/2.0/xsd")]
    [XmlInclude(typeof(Types20.Exception))]
    public class ServiceVASA20 : IServiceVASA20
    {
        /// <summary>
        /// Lock object guarding bInitialized. Both fields are static, so they are shared by every
        /// instance the host creates.
        /// </summary>
        private static Object thisLock = new Object();
        private static bool bInitialized = false;

        /// <summary>
        /// Read from the plugin singleton each time an instance is constructed, so
        /// VASAProviderPlugin.Instance must be available before the host builds a service object.
        /// </summary>
        private readonly ILogger Logger = VASAProviderPlugin.Instance.Logger;

        /// <summary>
        /// Static, so shared by all instances and all sessions. False arms a one-shot report in
        /// getAlarms; true means the fixed alarm has already been handed out.
        /// </summary>
        private static bool _alarmsSent = true;
        /// <summary>
        /// Same one-shot switch as _alarmsSent, read and flipped by getEvents for its two fixed
        /// events.
        /// </summary>
        private static bool _eventsSent = true;

        /// <summary>
        /// Tasks started by createVirtualVolume, keyed by taskId. The field is static so a task
        /// created through one service instance can be polled through another. Concurrent requests
        /// may add and remove entries, hence the concurrent dictionary. getTaskUpdate removes an
        /// entry once it reaches Success or Error.
        /// </summary>
        private static ConcurrentDictionary<string, TaskInfo> _taskList = new ConcurrentDictionary<string, TaskInfo>();

        // Initial VASA provider static information
        private static NamespaceInfo _spbmNamespaceInfo = new NamespaceInfo
        {
            @namespace = "com.miverel.vsan.vasaprovider",
            version = "1.0"
        };

        /// <summary>
        /// Static field initializers run in textual order. _vendorModel must stay above
        /// _providerInfo, which captures it in supportedVendorModel; if it were declared below,
        /// that array would hold null.
        /// </summary>
        private static VendorModel _vendorModel = new VendorModel()
        {
            modelId = "VVOLS PE",
            vendorId = "MIVEREL"
        };

        /// <summary>
        /// Template reply for registerCACertificatesAndCRLs and setContext, which clone it before
        /// setting sessionId. defaultSessionTimeoutInSeconds (300) is also cast to int and passed
        /// to CreateSessionContext as the lifetime of each new session.
        /// </summary>
        private static VasaProviderInfo _providerInfo = new VasaProviderInfo
        {
            defaultNamespace = "com.miverel.vsan.vasaprovider",
            defaultSessionTimeoutInSeconds = 300,
            name = "MiveRel vSAN VASA Provider",
            needsExplicitActivation = false,
            retainVasaProviderCertificate = false,
            sessionId = "0",
            supportedVendorModel = new VendorModel[]
            {
                _vendorModel,
            },
            supportedProfile = new string[]
            {
                "ProfileBasedManagementProfile"
            },
            uid = "8506d465-d992-4c75-bb10-1e5089d0c349",
            vasaApiVersion = 2.0m,
            vasaProviderVersion = "2.1.3"
        };

        /// <summary>
        /// Instance field rather than static, so every service object builds its own copy of this
        /// vendor description when it is constructed.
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

        // StoragePorts related
        private static string _storagePort1_Name = "AAAAAAAAAAAAA111";
        private static StoragePort _storagePort1 = null;
        private static string _storagePort2_Name = "AAAAAAAAAAAAA222";
        private static StoragePort _storagePort2 = null;

        /// <summary>
        /// These three device values feed _storageLun1. The EUI64 string appears in its
        /// uniqueIdentifier, its alternateIdentifier list and, prefixed with "naa.", its
        /// esxLunIdentifier. They must stay declared above _storageLun1, because static
        /// initializers run in order and would otherwise read null.
        /// </summary>
        private static string _device1_EUI64 = "72f7bf86a48ea59a";
        private static string _device1_InternalName = "ImageFile1";
        private static string _device1_InternalId = "249";

        /// <summary>
        /// The one LUN the provider reports, built once when the class is first initialized. Its
        /// uniqueIdentifier uses the storage array present at that moment, falling back to the
        /// "NULL" prefix, and it is not recomputed later. For example, an array id "arr" gives
        /// "arr:vv:72f7bf86a48ea59a". The capacity is 5 * 1024 = 5120 MB.
        /// </summary>
        private static StorageLun _storageLun1 = new StorageLun
        {
            uniqueIdentifier = (VASAProviderPlugin.Instance.StorageArray?.uniqueIdentifier ?? "NULL") + ":vv:" + _device1_EUI64,
            alternateIdentifier = new string[]
            {
                _device1_EUI64, // EUI64
                _device1_InternalId, // Internal device id
                _device1_InternalName //  Internal device name
            },
            capacityInMB = 5 * 1024,
            displayName = _device1_InternalName,
            drsManagementPermitted = true,
            esxLunIdentifier = "naa." + _device1_EUI64,
            thinProvisioned = true,
            thinProvisioningStatus ="Green",
            usedSpaceInMB = 563,
            backingConfig = new BackingConfig
            {
                autoTieringEnabled = true,
                deduplicationEfficiency = 139989594346688,
                performanceOptimizationInterval = 139989594346792,
            }
        };

        /// <summary>
        /// Instance field initializers, including Logger and _spbmVendorInfo, run before this body.
        /// The body only flips the shared bInitialized flag, and it does so under thisLock so that
        /// concurrent constructions see a single transition from false to true.
        /// </summary>
        ServiceVASA20()
        {
             lock (thisLock)
             {
                 if (!bInitialized)
                 {
                     bInitialized = true;
                 }
             }
        }

        /// <summary>
        /// Reads the request's Cookie header and splits it on ';'. Each piece is trimmed and split
        /// at '=', and the second part of the first piece whose name equals cookieKey exactly
        /// (case-sensitive) is returned. For example, with "a=1; K=abc" and key "K", the piece "
        /// K=abc" is trimmed to "K=abc" and "abc" is returned. The method returns null when there
        /// is no Cookie header at all and throws KeyNotFoundException when the header lacks the
        /// key.
        /// </summary>
        private String GetCookieValue(string cookieKey)
        {
            string cookie;

            // WebOperationContext.Current is null when the call is not running inside a web
            // operation. In that case no header can be read, and the IOException thrown here is
            // not caught by GetVasaSessionContext.
            if (WebOperationContext.Current != null)
            {
                 cookie = WebOperationContext.Current.IncomingRequest.Headers[HttpRequestHeader.Cookie];
            }
            else
            {
                throw new IOException("Failed to get current WebOperationContext. Pointer to it is null.");
            }

            // A missing header and a header without the key end in different ways (null versus
            // KeyNotFoundException). GetVasaSessionContext treats both as "no session cookie".
            if (cookie == null)
            {
                Logger.Info("GetCookieValue: There is no any cookie.");
                return null;
            }

            string[] cookieKeyValuePairArray = cookie.Split(';');
            string cookieValue = string.Empty;
            var found = false;
            foreach (string p in cookieKeyValuePairArray)
            {
                string[] cookieKeyValuePair = p.Trim().Split('=');
                // The trim removes the space browsers and clients put after each ';'. The name
                // comparison is ordinal, so "k" does not match "K".
                if (cookieKeyValuePair[0] == cookieKey)
                {
                    cookieValue = cookieKeyValuePair[1];
                    found = true;
                    break;
                }
            }
            if (!found)
                throw new KeyNotFoundException( string.Format("Unable to find cookie value for cookie key '{0}'",cookieKey) );
            
            return cookieValue;
        }

        private void SetCookie(string cookie)
        {
            // The header goes through the reply's HTTP property: a SOAP host on Mono drops the
            // headers set through WebOperationContext.OutgoingResponse.
            var properties = OperationContext.Current.OutgoingMessageProperties;
            // The HTTP response property may not exist yet for this reply, so one is created
            // before headers are written into it.
            if (!properties.ContainsKey(HttpResponseMessageProperty.Name))
            {
                properties.Add(HttpResponseMessageProperty.Name, new HttpResponseMessageProperty());
            }
            var responseHeaders = ((HttpResponseMessageProperty)properties[HttpResponseMessageProperty.Name]).Headers;

            // If a Set-Cookie value was already set in this reply, the new cookie is appended
            // after CRLF rather than replacing it, so cookies set earlier in the same operation
            // are kept.
            string currentCookieString = responseHeaders[HttpResponseHeader.SetCookie];
            if (!string.IsNullOrEmpty(currentCookieString))
            {
                responseHeaders[HttpResponseHeader.SetCookie] = currentCookieString + "\r\n" + cookie;
            }
            else
            {
                responseHeaders[HttpResponseHeader.SetCookie] = cookie;
            }
        }

        /// <summary>
        /// Takes the caller's address from the remote-endpoint property of the incoming message and
        /// returns null when the host supplies none. IPAddress.Parse throws FormatException if the
        /// address text is not a valid IP. setContext passes the result, possibly null, to
        /// CreateSessionContext.
        /// </summary>
        private IPAddress GetClientIpAddress()
        {
            RemoteEndpointMessageProperty endpointProperty = OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
            if (endpointProperty != null)
                return IPAddress.Parse(endpointProperty.Address);
            return null;
        }

        /// <summary>
        /// The session the request's VASASESSIONID cookie names (refreshed by the lookup). A request
        /// without that cookie, or whose session is unknown or expired, is refused unless
        /// allowEmptyCookie is set (then null is returned).
        /// </summary>
        private VasaSessionContext GetVasaSessionContext(bool allowEmptyCookie = false)
        {
            string sessionId = null;
            // KeyNotFoundException (a Cookie header without the session key) is swallowed, so that
            // case falls into the same "no cookie" path as a missing header. An IOException raised
            // outside a web context is not caught and propagates.
            try
            {
                sessionId = GetCookieValue(Configuration.VASASessionIDCookieKey);
            }
            catch (KeyNotFoundException)
            {
            }

            // IsNullOrEmpty covers a missing header (null), a missing key (still null) and a
            // present key with an empty value such as "KEY=".
            if (string.IsNullOrEmpty(sessionId))
            {
                if (allowEmptyCookie)
                {
                    return null;
                }

                Logger.Error("Request without a VASA session cookie refused.");
                throw new FaultException<InvalidSession>(new InvalidSession(), new FaultReason(new FaultReasonText("No VASA session: call setContext first.", "en")));
            }

            try
            {
                // The plugin signals an unknown or expired session by throwing
                // ArgumentOutOfRangeException. Its message becomes the fault reason, unless
                // allowEmptyCookie is set, in which case the caller gets null. Other exception
                // types from the lookup are not caught here.
                return VASAProviderPlugin.Instance.GetVasaSessionContext(sessionId);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                if (allowEmptyCookie)
                {
                    return null;
                }

                throw new FaultException<InvalidSession>(new InvalidSession(), new FaultReason(new FaultReasonText(ex.Message, "en")));
            }
        }


        /// <summary>
        /// NoInlining keeps this method as its own stack frame, so frame 1 is always its direct
        /// caller. createVirtualVolume relies on this to name its task "createVirtualVolume", and
        /// getTaskUpdate matches the task by exactly that string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetCurrentMethod()
        {
            var st = new StackTrace();
            var sf = st.GetFrame(1);

            return sf.GetMethod().Name;
        }


        //
        // Manage VASA Session
        //

        public registerCACertificatesAndCRLsResponse registerCACertificatesAndCRLs(registerCACertificatesAndCRLsRequest request)
        {
            // Only the user name is logged; the password is masked in the message text.
            Logger.Debug("Entered registerCACertificatesAndCRLs(username={0}, password=***)", request.providerUserName);

            var authorized = false;

            // Credentials are checked only when a storage array is present. With no array,
            // authorized stays false and every caller receives InvalidLogin.
            if (VASAProviderPlugin.Instance.StorageArray != null)
            {
                authorized = VASAProviderPlugin.Instance.ClusterService.ValidateCredentials(new SwAuthData(request.providerUserName, request.providerPassword));
            }

            if (!authorized)
            {
                Logger.Error("Failed to authorize this request. Invalid username and/or password.");
                var faultReason = new FaultReason(new FaultReasonText("Invalid login and/or password.", "en"));
                // This operation does not look at the session cookie, because it runs before any
                // session exists. Authentication here is the username and password check above,
                // and a failure becomes an InvalidLogin fault.
                throw new FaultException<Types20.InvalidLogin>(new InvalidLogin(), faultReason);
            }

            //
            //  End of Authentication
            //
            var providerInfo = _providerInfo.Clone();
            // The reply is built from a clone of the shared template, and sessionId is set to "0"
            // because no session is opened here; setContext issues the real session id.
            providerInfo.sessionId = "0";


            // Precondition: caRootCert must hold at least one entry. Both this log line and the
            // install below index element 0, so an empty array fails with IndexOutOfRangeException
            // and a null one fails in Count().
            Logger.Debug("Registering a VCenter CA Certificates (caRootCert.Count = {0}): caRootCert[0] = {1}.", request.caRootCert.Count(), request.caRootCert[0]);

            // VASA API works with a single CA Certificate
            // For that reason use the first CA Certificate from the array
            VASASslCertHelper.InstallVCenterCACertificate(request.caRootCert[0]);

            Logger.Info("Request authorized and VCenter CA Certificate successfully registered.");

            return new registerCACertificatesAndCRLsResponse(providerInfo);
        }

        public refreshCACertificatesAndCRLsResponse refreshCACertificatesAndCRLs(refreshCACertificatesAndCRLsRequest request)
        {
            // The log line tolerates a null caRootCert, but the install below indexes it. A null
            // or empty list therefore fails the call with an exception rather than a contract
            // fault.
            Logger.Debug(request.caRootCert == null
                ? "Entered refreshCACertificatesAndCRLs(request.caRootCert = NULL)"
                : string.Format("Entered refreshCACertificatesAndCRLs(request.caRootCert.Count = {0}, request.caRootCert[0]={1})", request.caRootCert.Count(), request.caRootCert?.FirstOrDefault()));
            // The session check runs before the install, so a request without a valid session is
            // refused before any certificate is replaced.
            GetVasaSessionContext();

            // VASA API works with a single CA Certificate
            // For that reason use the first cert from the array
            VASASslCertHelper.InstallVCenterCACertificate(request.caRootCert[0]);

            Logger.Info("New VCenter CA Certificate successfully registered.");

            return new refreshCACertificatesAndCRLsResponse();
        }

        public string requestCSR()
        {
            Logger.Debug("Entered requestCSR()");
            // Session check first; the CSR text comes entirely from VASASslCertHelper.
            GetVasaSessionContext();
            return VASASslCertHelper.GetCSRString();
        }

        public void registerCASignedProviderCertificate(string providerCert, bool forceApply)
        {
            // forceApply is only logged; it is not passed to the certificate install.
            Logger.Debug("Entered registerCASignedProviderCertificate(providerCert = {0}, forceApply = {1})", providerCert, forceApply);
            GetVasaSessionContext();
            VASASslCertHelper.InstallVCenterSignedCertificate(providerCert);
            Logger.Info("New vCenter CA Signed Certificate successfully registered.");

        }

        public VasaProviderInfo setContext(UsageContext usageContext)
        {
            Logger.Debug("Entered setContext()");
            // allowEmptyCookie is true because a first call carries no cookie, and a stale or
            // expired cookie must not stop a client from opening a new session. The returned
            // context is ignored.
            GetVasaSessionContext(true);

            var providerInfo = _providerInfo.Clone();
            // Every call opens a fresh session, whatever cookie came in. The timeout is the
            // template's 300 seconds cast to int, and the client address may be null. The session
            // Uid becomes both the reply's sessionId and the cookie value.
            providerInfo.sessionId = VASAProviderPlugin.Instance.CreateSessionContext((int)providerInfo.defaultSessionTimeoutInSeconds, GetClientIpAddress()).Session.Uid;

            // Produces "key=uid", the same form GetCookieValue parses on later requests. For
            // example, key K and uid u1 give "K=u1".
            var newCookie = string.Format("{0}={1}", Configuration.VASASessionIDCookieKey, providerInfo.sessionId);
            SetCookie(newCookie);

            // Only the cookie name is logged; the session id is masked.
            Logger.Info(string.Format("New session successfully registered. cookie = '{0}=***'", Configuration.VASASessionIDCookieKey));

            return providerInfo;
        }

        //
        // GENERIC
        //

        public queryArraysResponse queryArrays(queryArraysRequest request)
        {
            // arrayUniqueId is only logged; the reply is not filtered by it.
            Logger.Debug(request.arrayUniqueId == null
                ? "Entered queryArrays(arrayUniqueId = NULL)"
                : string.Format("Entered queryArrays(arrayUniqueId.Count = {0}, arrayUniqueId[0] = {1})", request.arrayUniqueId?.Count(), request.arrayUniqueId?.FirstOrDefault()));
            
            GetVasaSessionContext();

            // With no array the reply is parameterless; otherwise it holds exactly the one plugin
            // array.
            if (VASAProviderPlugin.Instance.StorageArray ==null)
            {
                Logger.Info("There is no storage arrays.");
                return new queryArraysResponse();
            }

            Logger.Debug("One array reported. uniqueIdentifier = {0}", VASAProviderPlugin.Instance.StorageArray.uniqueIdentifier);
            return new queryArraysResponse(new[]
            {
                VASAProviderPlugin.Instance.StorageArray
            });
        }

        public queryCatalogResponse queryCatalog(queryCatalogRequest request)
        {
            Logger.Debug("Entered queryCatalog()");
            GetVasaSessionContext();
            // One fixed timestamp, parsed with DateTime.Parse on every call, is the lastModified
            // value of all four catalogs.
            const string buildTimeStampString = @"2015-07-30T15:02:09.883Z";

            // The four catalogs differ only in name and URI. Their catalogVersion is the same
            // "2.1.3" string as vasaProviderVersion in _providerInfo.
            var faultCatalog = new MessageCatalog
            {
                catalogName = "Fault",
                catalogUri = "/locale/en/fault.vmsg",
                catalogVersion = "2.1.3",
                lastModified = DateTime.Parse(buildTimeStampString),
                locale = "en",
                moduleName = "MiveRel vSAN VASA Provider"
            };

            var eventCatalog = new MessageCatalog
            {
                catalogName = "Event",
                catalogUri = "/locale/en/event.vmsg",
                catalogVersion = "2.1.3",
                lastModified = DateTime.Parse(buildTimeStampString),
                locale = "en",
                moduleName = "MiveRel vSAN VASA Provider"
            };

            var alarmCatalog = new MessageCatalog
            {
                catalogName = "Alarm",
                catalogUri = "/locale/en/alarm.vmsg",
                catalogVersion = "2.1.3",
                lastModified = DateTime.Parse(buildTimeStampString),
                locale = "en",
                moduleName = "MiveRel vSAN VASA Provider"
            };

            var policyCatalog = new MessageCatalog
            {
                catalogName = "Policy",
                catalogUri = "/locale/en/policy.vmsg",
                catalogVersion = "2.1.3",
                lastModified = DateTime.Parse(buildTimeStampString),
                locale = "en",
                moduleName = "MiveRel vSAN VASA Provider"
            };

            // Reply order is fault, event, alarm, policy.
            var messageCatalogs = new[]
            {
                faultCatalog,
                eventCatalog,
                alarmCatalog,
                policyCatalog
            };

            Logger.Debug("{0} message catalogs reported.", messageCatalogs.Count());

            return new queryCatalogResponse(messageCatalogs);
        }

        //
        // Storage Processor related
        //
        public queryAssociatedProcessorsForArrayResponse queryAssociatedProcessorsForArray(queryAssociatedProcessorsForArrayRequest request)
        {
            Logger.Debug(request.arrayUniqueId == null
                ? "Entered queryAssociatedProcessorsForArray(request.arrayUniqueId = NULL)"
                : string.Format("Entered queryAssociatedProcessorsForArray(request.arrayUniqueId.Count = {0}, request.arrayUniqueId[0]={1})", request.arrayUniqueId.Count(), request.arrayUniqueId?.FirstOrDefault()));

            GetVasaSessionContext();

            // Returning early when there are no processors also keeps the code below from touching
            // StorageArray.
            if (VASAProviderPlugin.Instance.StorageProcessors.Count == 0)
            {
                Logger.Info("There is no storage processors.");
                return new queryAssociatedProcessorsForArrayResponse();
            }

            // Builds one association per processor, each linking that processor to the single
            // StorageArray. ToList takes a snapshot of the collection first. Requested array ids
            // are ignored, and StorageArray must be non-null whenever processors exist.
            var vasaAssociationObjects = VASAProviderPlugin.Instance.StorageProcessors.ToList().Select(storageProcessor => new VasaAssociationObject()
            {
                associatedId = new[]
                {
                    new BaseStorageEntity( storageProcessor.uniqueIdentifier)
                },
                entityId = new[]
                {
                    new BaseStorageEntity( VASAProviderPlugin.Instance.StorageArray.uniqueIdentifier)
                }
            }).ToArray();


            Logger.Debug("{0} ProcessorsForArray associations reported.", vasaAssociationObjects.Count());
            return new queryAssociatedProcessorsForArrayResponse(vasaAssociationObjects);
        }

        public getAlarmsResponse getAlarms(getAlarmsRequest request)
        {
            // lastAlarmId is only logged; it does not select which alarms are returned.
            Logger.Debug("Entered getAlarms(lastAlarmId = {0})", request.lastAlarmId);
            GetVasaSessionContext();

            var resultList = new List<StorageAlarm>();
            // One-shot on the static flag: the first call after it is set false flips it back and
            // receives the fixed alarm. Every later call, from any session, gets an empty array.
            // Nothing in this method resets the flag.
            if (!_alarmsSent)
            {
                _alarmsSent = true;

                StorageAlarm alarm1 = new StorageAlarm
                {
                    alarmId = 0,
                    alarmType = "SpaceCapacity",
                    messageId = "InServAlert270011",
                    objectId = "15738:array:15738",
                    objectType = "StorageArray",
                    parameterList = new[]
                    {
                        new NameValuePair
                        {
                            parameterName = "InServAlertMsg",
                            parameterValue = "{StorageArray:15738:array:15738}-Total FC raw space usage at 4171G (above 95% of total 4352G)"
                        }
                    },
                    status = "Yellow"
                };
                resultList.Add(alarm1);
            }

            Logger.Debug("{0} alarms reported.", resultList.Count());
            return new getAlarmsResponse(resultList.ToArray());
        }

        public getEventsResponse getEvents(getEventsRequest request)
        {
            // lastEventId is only logged and does not select events.
            Logger.Debug("Entered getEvents(lastAlarmId = {0})", request.lastEventId);
            GetVasaSessionContext();

            var resultList = new List<StorageEvent>();
            // Same one-shot pattern as getAlarms, on _eventsSent. The two events it yields differ
            // only in eventId (0 and 1).
            if (!_eventsSent)
            {
                _eventsSent= true;

                StorageEvent event1 = new StorageEvent
                {
                    eventConfigType = "Update",
                    eventId = 0,
                    eventObjType = "CapabilityProfile",
                    eventTimeStamp = DateTime.Parse("2015-08-03T13:42:49.268Z"),
                    eventType = "Policy",
                    messageId = "InServEvent10000012",
                    objectId = "15738:cpg:0",
                    parameterList = new[]
                    {
                        new NameValuePair
                        {
                            parameterName = "InServEventMsg",
                            parameterValue = "{CapabilityProfile:15738:cpg:0}-CPG 0(FC_r1) modified"
                        }
                    }
                };
                resultList.Add(event1);

                StorageEvent event2 = new StorageEvent
                {
                    eventConfigType = "Update",
                    eventId = 1,
                    eventObjType = "CapabilityProfile",
                    eventTimeStamp = DateTime.Parse("2015-08-03T13:42:49.268Z"),
                    eventType = "Policy",
                    messageId = "InServEvent10000012",
                    objectId = "15738:cpg:0",
                    parameterList = new[]
                    {
                        new NameValuePair
                        {
                            parameterName = "InServEventMsg",
                            parameterValue = "{CapabilityProfile:15738:cpg:0}-CPG 0(FC_r1) modified"
                        }
                    }
                };
                resultList.Add(event2);
            }

            Logger.Debug("{0} events reported.", resultList.Count());
            return new getEventsResponse(resultList.ToArray());
        }


        public queryStorageProcessorsResponse queryStorageProcessors(queryStorageProcessorsRequest request)
        {
            Logger.Debug(request.spUniqueId == null
                ? "Entered queryStorageProcessors(request.spUniqueId = NULL)"
                : string.Format("Entered queryStorageProcessors(request.spUniqueId.Count = {0}, request.spUniqueId[0]={1})", request.spUniqueId.Count(), request.spUniqueId?.FirstOrDefault()));
            GetVasaSessionContext();

            if (VASAProviderPlugin.Instance.StorageProcessors.Count == 0)
            {
                Logger.Info("There is no storage processors.");
                return new queryStorageProcessorsResponse();
            }

            // Returns a snapshot of every plugin processor; spUniqueId is only logged.
            var resultArray = VASAProviderPlugin.Instance.StorageProcessors.ToArray();

            Logger.Debug("{0} storage processors reported.", resultArray.Count());
            return new queryStorageProcessorsResponse(resultArray);

        }

        public queryAssociatedPortsForProcessorResponse queryAssociatedPortsForProcessor(queryAssociatedPortsForProcessorRequest request)
        {
            Logger.Debug(request.spUniqueId == null
                ? "Entered queryAssociatedPortsForProcessor(request.spUniqueId = NULL)"
                : string.Format("Entered queryAssociatedPortsForProcessor(request.spUniqueId.Count = {0}, request.spUniqueId[0]={1})", request.spUniqueId.Count(), request.spUniqueId?.FirstOrDefault()));
            GetVasaSessionContext();

            // The reply carries no associations for any input.
            return new queryAssociatedPortsForProcessorResponse();

        }

        public queryStoragePortsResponse queryStoragePorts(queryStoragePortsRequest request)
        {
            Logger.Debug(request.portUniqueId == null
                ? "Entered queryStoragePorts(request.portUniqueId = NULL)"
                : string.Format("Entered queryStoragePorts(request.portUniqueId.Count = {0}, request.portUniqueId[0]={1})", request.portUniqueId.Count(), request.portUniqueId?.FirstOrDefault()));
            GetVasaSessionContext();
            // No ports are associated with the storage processors (queryAssociatedPortsForProcessor).
            return new queryStoragePortsResponse();
        }

        public queryAssociatedLunsForPortResponse queryAssociatedLunsForPort(queryAssociatedLunsForPortRequest request)
        {
            Logger.Debug(request.portUniqueId == null
                ? "Entered queryAssociatedLunsForPort(request.portUniqueId = NULL)"
                : string.Format("Entered queryAssociatedLunsForPort(request.portUniqueId.Count = {0}, request.portUniqueId[0]={1})", request.portUniqueId.Count(), request.portUniqueId?.FirstOrDefault()));
            GetVasaSessionContext();
            // The reply carries no LUN associations for any port ids.
            return new queryAssociatedLunsForPortResponse();
        }


        public queryUniqueIdentifiersForLunsResponse queryUniqueIdentifiersForLuns(queryUniqueIdentifiersForLunsRequest request)
        {
            Logger.Debug(request.arrayUniqueId == null
                ? "Entered queryUniqueIdentifiersForLuns(request.arrayUniqueId = NULL)"
                : string.Format("Entered queryUniqueIdentifiersForLuns(request.arrayUniqueId.Count = {0}, request.arrayUniqueId[0]={1})", request.arrayUniqueId.Count(), request.arrayUniqueId?.FirstOrDefault()));
            GetVasaSessionContext();

            // The reply always holds the single static LUN identifier, whatever arrays were
            // requested.
            return new queryUniqueIdentifiersForLunsResponse(new[]
            {
                _storageLun1.uniqueIdentifier
            });

        }

        public queryStorageLunsResponse queryStorageLuns(queryStorageLunsRequest request)
        {
            Logger.Debug(request.lunUniqueId == null
                ? "Entered queryStorageLuns(request.lunUniqueId = NULL)"
                : string.Format("Entered queryStorageLuns(request.lunUniqueId.Count = {0}, request.lunUniqueId[0]={1})", request.lunUniqueId.Count(), request.lunUniqueId?.FirstOrDefault()));
            GetVasaSessionContext();
            // The reply always holds the single static LUN, whatever lunUniqueId asks for.
            return new queryStorageLunsResponse(new[]
            {
                _storageLun1
            });
        }

        public queryAssociatedCapabilityForLunResponse queryAssociatedCapabilityForLun(queryAssociatedCapabilityForLunRequest request)
        {
            Logger.Debug(request.lunUniqueId == null
                ? "Entered queryAssociatedCapabilityForLun(request.lunUniqueId = NULL)"
                : string.Format("Entered queryAssociatedCapabilityForLun(request.lunUniqueId.Count = {0}, request.lunUniqueId[0]={1})", request.lunUniqueId.Count(), request.lunUniqueId?.FirstOrDefault()));
            GetVasaSessionContext();
            // Links the static LUN to "ThickProvisionedNoRep". queryStorageCapabilities and
            // queryUniqueIdentifiersForEntity report this same id, so the three strings must stay
            // equal.
            return new queryAssociatedCapabilityForLunResponse(new[]
            {
                new VasaAssociationObject
                {
                    associatedId = new[] {new BaseStorageEntity("ThickProvisionedNoRep")},
                    entityId = new[] {new BaseStorageEntity(_storageLun1.uniqueIdentifier)}
                }
            });
        }

        public queryStorageContainerForArrayResponse queryStorageContainerForArray(queryStorageContainerForArrayRequest request)
        {
            Logger.Debug(request.arrayId == null
                ? "Entered queryStorageContainerForArray(request.arrayId = NULL)"
                : string.Format("Entered queryStorageContainerForArray(request.arrayId.Count = {0}, request.arrayId[0]={1})", request.arrayId.Count(), request.arrayId?.FirstOrDefault()));
            GetVasaSessionContext();

            // Only the first requested array id is checked. A null, empty or blank id skips
            // filtering and falls through to return every container.
            if (request.arrayId != null && request.arrayId.Count() != 0)
            {
                var arrayId = request.arrayId[0];

                if (!string.IsNullOrEmpty(arrayId))
                {
                    // The request id is lowercased and compared ordinally with the identifier as
                    // stored, so it matches only when the stored identifier is lowercase. For
                    // example, a request "ARR" against stored "arr" matches and the containers are
                    // returned, while stored "Arr" does not match and the reply is empty. If there
                    // is no array, the filter is skipped.
                    if ( (VASAProviderPlugin.Instance.StorageArray != null) &&
                         (!request.arrayId[0].ToLower().Equals(VASAProviderPlugin.Instance.StorageArray.uniqueIdentifier))
                        )
                    {
                        return new queryStorageContainerForArrayResponse();
                    }
                }
            }

            if (VASAProviderPlugin.Instance.StorageContainers.Count == 0)
            {
                return new queryStorageContainerForArrayResponse();
            }

            // The reply carries container unique identifiers, not container objects.
            return new queryStorageContainerForArrayResponse(
                    VASAProviderPlugin.Instance.StorageContainers.ToArray().Select(container => container.uniqueIdentifier).ToArray());
        }

        public queryStorageContainerResponse queryStorageContainer(queryStorageContainerRequest request)
        {
            Logger.Debug(request.containerId == null
                ? "Entered queryStorageContainer(request.containerId = NULL)"
                : string.Format("Entered queryStorageContainer(request.containerId.Count = {0}, request.containerId[0]={1})", request.containerId.Count(), request.containerId?.FirstOrDefault()));
            GetVasaSessionContext();

            // Lookups below lowercase each requested id before checking the dictionary. Ids with
            // no matching container are dropped silently, and the request order is kept for those
            // that remain.
            var storageContainer_Dictionary = VASAProviderPlugin.Instance.StorageContainers;
            if (storageContainer_Dictionary.Count == 0)
            {
                return new queryStorageContainerResponse();
            }

            if ((request.containerId != null) && (request.containerId.Any()))
            {
                return new queryStorageContainerResponse(
                    request.containerId.Where(containerId => storageContainer_Dictionary.ContainsKey(containerId.ToLower()) )
                    .Select( containerId => storageContainer_Dictionary[containerId.ToLower()] ).ToArray() );
            }
            // With no requested ids, every container is returned.
            return new queryStorageContainerResponse( storageContainer_Dictionary.ToArray() );
        }

        public queryUniqueIdentifiersForEntityResponse queryUniqueIdentifiersForEntity(queryUniqueIdentifiersForEntityRequest request)
        {
            Logger.Debug(request.entityType == null
                ? "Entered queryUniqueIdentifiersForEntity(request.entityType = NULL)"
                : string.Format("Entered queryUniqueIdentifiersForEntity(request.entityType.Count = {0}, request.entityType[0]={1})", request.entityType.Count(), request.entityType?.FirstOrDefault()));
            GetVasaSessionContext();

            // The reply is the single capability id "ThickProvisionedNoRep", whatever entity types
            // are asked for.
            return new queryUniqueIdentifiersForEntityResponse(new[]
            {
                "ThickProvisionedNoRep"
            });
        }

        public queryStorageCapabilitiesResponse queryStorageCapabilities(queryStorageCapabilitiesRequest request)
        {
            Logger.Debug(request.capabilityUniqueId == null
                ? "Entered queryStorageCapabilities(request.capabilityUniqueId = NULL)"
                : string.Format("Entered queryStorageCapabilities(request.capabilityUniqueId.Count = {0}, request.capabilityUniqueId[0]={1})", request.capabilityUniqueId.Count(), request.capabilityUniqueId?.FirstOrDefault()));
            GetVasaSessionContext();
            // The one capability offered, with the id shared by queryAssociatedCapabilityForLun.
            return new queryStorageCapabilitiesResponse(new[]
            {
                new StorageCapability
                {
                    uniqueIdentifier = "ThickProvisionedNoRep",
                    capabilityDetail = "Thick Provisioned, No Replication",
                    capabilityName = "ThickProvisionedNoRep"
                }
            });
        }

        public queryCapabilityMetadataResponse queryCapabilityMetadata(queryCapabilityMetadataRequest request)
        {
            Logger.Debug(request.schemaId == null
                ? "Entered queryCapabilityMetadata(request.schemaId = NULL)"
                : string.Format("Entered queryCapabilityMetadata(request.schemaId.Count = {0}, request.schemaId[0]={1})", request.schemaId.Count(), request.schemaId?.FirstOrDefault()));
            GetVasaSessionContext();

            // Capability metadata comes entirely from the plugin; schemaId is only logged.
            return new queryCapabilityMetadataResponse(VASAProviderPlugin.Instance.GetSupportedCapabilities());
        }

        public queryCapabilityProfileResponse queryCapabilityProfile(queryCapabilityProfileRequest request)
        {
            Logger.Debug(request.profileId == null
                ? "Entered queryCapabilityProfile(request.profileId = NULL)"
                : string.Format("Entered queryCapabilityProfile(request.profileId.Count = {0}, request.profileId[0]={1})", request.profileId.Count(), request.profileId?.FirstOrDefault()));
            GetVasaSessionContext();

            // Each profile key is lowercased and then looked up in the request list as sent, so
            // requested ids must already be lowercase. For example, key "P1" is kept for request
            // "p1" but dropped for request "P1".
            var storageProfilesDictionary = VASAProviderPlugin.Instance.StorageProfiles;
            if (storageProfilesDictionary.Count == 0)
            {
                return new queryCapabilityProfileResponse();
            }

            // Filtering applies only when the first requested id is non-empty. A list starting
            // with "" returns every profile.
            if (request.profileId!= null && request.profileId.Any() && !string.IsNullOrEmpty(request.profileId.First()) )
            {
                return new queryCapabilityProfileResponse(
                       storageProfilesDictionary.Where(storageProfile => request.profileId.Contains(storageProfile.Key.ToLower())).Select(storageProfile => storageProfile.Value).ToArray() );
            }
            return new queryCapabilityProfileResponse(storageProfilesDictionary.ToArray());
        }

        public queryDefaultProfileForStorageContainerResponse queryDefaultProfileForStorageContainer(queryDefaultProfileForStorageContainerRequest request)
        {
            // The log line calls Count() on containerId without a null check, so containerId must
            // be non-null.
            Logger.Debug("Entered queryDefaultProfileForStorageContainer(" +
                $"request.containerId.Count = {request.containerId.Count()}, " +
                $"request.containerId[0]={request.containerId?.FirstOrDefault()}, " +
                $"request.entityType.Count = {request.entityType?.Count()}, " +
                $"request.entityType[0]={request.entityType?.FirstOrDefault()}");

            GetVasaSessionContext();

            // The container id is looked up as given, without the lowercasing that
            // queryStorageContainer applies.
            if (VASAProviderPlugin.Instance.StorageContainers.ContainsKey(request.containerId) == false)
            {
                return new queryDefaultProfileForStorageContainerResponse();
            }

            // The container's first profile is treated as its default. A container with no
            // profiles makes First() throw InvalidOperationException, and the profile id must be
            // present in StorageProfiles for the indexer to succeed.
            var storageProfileId = VASAProviderPlugin.Instance.StorageContainers.GetStorageProfilesForStorageContainer(request.containerId).First();
            var defaultProfile = DefaultStorageProfileMapper.StorageProfileToDefaultStorageProfile( VASAProviderPlugin.Instance.StorageProfiles[storageProfileId]);

            return new queryDefaultProfileForStorageContainerResponse(new DefaultProfile[] { defaultProfile });
        }

        public queryCapabilityProfileForResourceResponse queryCapabilityProfileForResource(queryCapabilityProfileForResourceRequest request)
        {
            Logger.Debug(request.resourceID == null
                ? "Entered queryCapabilityProfileForResource(request.resourceID = NULL)"
                : string.Format("Entered queryCapabilityProfileForResource(request.resourceID.Count = {0}, request.resourceID[0]={1})", request.resourceID.Count(), request.resourceID?.FirstOrDefault()));

            GetVasaSessionContext();

            var resourceAssociationList = new List<ResourceAssociation>();

            // With no requested resources, every container key is used instead.
            var resources = request.resourceID != null && request.resourceID.Any() ? request.resourceID : VASAProviderPlugin.Instance.StorageContainers.Keys.ToArray();

            for (int container = 0; container < resources.Length; container++)
            {
                var resource = resources[container];
                // Each resource is treated as a container id, and one association is added per
                // profile. For example, container c1 with profiles p1 and p2 plus c2 with p3 give
                // three entries.
                var profiles = VASAProviderPlugin.Instance.StorageContainers.GetStorageProfilesForStorageContainer(resource);

                resourceAssociationList.AddRange(
                    profiles.Select(profile => 
                        new ResourceAssociation()
                        {
                            profileId = profile,
                            resourceId = resource,
                        }
                        ) );
            }

            return new queryCapabilityProfileForResourceResponse(resourceAssociationList.ToArray());
        }

        public void setPEContext(setPEContextRequest request)
        {
            // The host protocol-endpoint list is only logged, not stored. The session check comes
            // after logging, so a refused request still leaves its log lines.
            Logger.Debug("Entered setPEContext(listOfHostPE.Count = {0})", request.listOfHostPE?.Count());

            // Aggregate starts from "" and appends one bracketed block per endpoint. A null list
            // yields null and takes the EMPTY branch. inBandId.lunId is read without a null check,
            // so every entry needs an inBandId.
            string peContextListAsString = request.listOfHostPE?.Aggregate("", (current, peContext) => current +
                                                                                                        $"[peLunId = {peContext.inBandId.lunId}, " +
                                                                                                        $"uniqueIdentifier = {peContext.uniqueIdentifier}, " +
                                                                                                        $"inBandBindCapability = {peContext.inBandBindCapability}, " +
                                                                                                        $"transportIpAddress = {peContext.transportIpAddress?.FirstOrDefault()}, " +
                                                                                                        $"type = {peContext.type}, " +
                                                                                                        $"inBandId.protocolEndpointType = {peContext.inBandId?.protocolEndpointType}, " +
                                                                                                        $"inBandId.type = {peContext.inBandId?.type}] ");
            if (!string.IsNullOrEmpty(peContextListAsString))
            {
                Logger.Debug("setPEContext: List of HostPE: {0}", peContextListAsString);
            }
            else
            {
                Logger.Debug("setPEContext: List of HostPE is EMPTY");
            }

            GetVasaSessionContext();
        }


        public spaceStatsForStorageContainerResponse spaceStatsForStorageContainer(spaceStatsForStorageContainerRequest request)
        {
            Logger.Debug("Entered spaceStatsForStorageContainer(" +
                        $"request.containerId={request.containerId}, " +
                        $"request.capabilityProfileId.Count = {request.capabilityProfileId?.Count()}, " +
                        $"request.capabilityProfileId[0]={request.capabilityProfileId?.FirstOrDefault()}");
            GetVasaSessionContext();

            ContainerSpaceStats[] spaceStatsForContainerList = null;


            // An unknown container leaves the list null, and the caller then receives a
            // parameterless response.
            if (VASAProviderPlugin.Instance.StorageContainers.ContainsKey(request.containerId) )
            {
                // With profile ids, a copied list is passed to the cluster service; without them,
                // null is passed instead.
                if ( (request.capabilityProfileId!=null) && request.capabilityProfileId.Any() )
                {
                    spaceStatsForContainerList = VASAProviderPlugin.Instance.ClusterService.GetSpaceStatsForStorageResource(request.containerId, new List<string>( request.capabilityProfileId.ToList())).Select(ContainerSpaceStatsMapper.DtoToContainerSpaceStats).ToArray();
                }
                else
                {
                    spaceStatsForContainerList = VASAProviderPlugin.Instance.ClusterService.GetSpaceStatsForStorageResource(request.containerId, null).Select(ContainerSpaceStatsMapper.DtoToContainerSpaceStats).ToArray();
                }
            }

            // Only the first entry's figures are logged.
            if ((spaceStatsForContainerList != null) && (spaceStatsForContainerList.Length != 0))
            {
                Logger.Debug("Exiting spaceStatsForStorageContainer(" +
                    $"spaceStatsForContainerList[0].objectId = {spaceStatsForContainerList[0].objectId}, " +
                    $"spaceStatsForContainerList[0].logicalFree = {spaceStatsForContainerList[0].logicalFree}, " +
                    $"spaceStatsForContainerList[0].physicalFree = {spaceStatsForContainerList[0].physicalFree})");
            }
            else
            {
                Logger.Debug("Exiting spaceStatsForStorageContainer(spaceStatsForContainerList is NULL or empty)");
            }

            // A non-null but empty array from the cluster is returned as an empty array; only null
            // gives the parameterless response.
            if (spaceStatsForContainerList != null)
                return new spaceStatsForStorageContainerResponse(spaceStatsForContainerList);
            else
                return new spaceStatsForStorageContainerResponse();
        }

        public spaceStatsForVirtualVolumeResponse spaceStatsForVirtualVolume(spaceStatsForVirtualVolumeRequest request)
        {
            Logger.Debug("Entered spaceStatsForVirtualVolume(" +
                        $"request.vvolId.Count = {request.vvolId?.Count()}, " +
                        $"request.vvolId[0]={request.vvolId?.FirstOrDefault()}");
            GetVasaSessionContext();

            // Each vvolId is mapped to a cluster uid and its volume is fetched. The result reports
            // Size as both committed and logical, with unshared 0 marked invalid. Output order
            // follows request order, and request.vvolId must be non-null because Select throws
            // ArgumentNullException on null.
            return new spaceStatsForVirtualVolumeResponse(request.vvolId.Select(element => VASAProviderPlugin.Instance.ClusterService.GetVirtualVolume(VvolIdMapper.VvolIdToUid(element))).ToArray().Select(volume => new SpaceStats
                        {
                            committed = volume.Size,
                            logical = volume.Size,
                            objectId = volume.Uid,
                            unshared = 0,
                            unsharedValid = false,
                        }).ToArray());

        }

        public bindVirtualVolumeResponse bindVirtualVolume(bindVirtualVolumeRequest request)
        {
            Logger.Debug("Entered bindVirtualVolume(" +
                        $"request.vvolId.Count = {request.vvolId?.Count()}, " +
                        $"request.vvolId[0]={request.vvolId?.FirstOrDefault()}, " +
                        $"request.bindContext={request.bindContext}");

            GetVasaSessionContext();

            // One result per requested volume, in request order. Failures become entries with a
            // fault rather than failing the whole batch.
            var batchVirtualVolumeHandleResultList = new List<BatchVirtualVolumeHandleResult>();

            foreach (var vvolId in request.vvolId)
            {
                try
                {
                    // The bind happens first. A null handle is recorded as a fault entry, and
                    // continue skips the size and info lookups for that volume.
                    var vvolHandle = VASAProviderPlugin.Instance.BindVirtualVolume(vvolId);

                    if (vvolHandle == null) // probably, failed to bind
                    {
                        batchVirtualVolumeHandleResultList.Add(new BatchVirtualVolumeHandleResult()
                        {
                            vvolId = vvolId,
                            fault = new StorageFault()
                            {
                                faultMessageId = "Failed to bind a volume",
                            }
                        });
                        continue;
                    }

                    // After a successful bind, the logical size comes from the cluster volume and
                    // the info comes from the plugin.
                    var virtualVolume = VASAProviderPlugin.Instance.ClusterService.GetVirtualVolume(VvolIdMapper.VvolIdToUid(vvolId));
                    var vvolInfo = VASAProviderPlugin.Instance.GetVirtualVolumeInfo(vvolId);

                    batchVirtualVolumeHandleResultList.Add(new BatchVirtualVolumeHandleResult()
                        {
                            vvolId = vvolId,
                            vvolLogicalSize = virtualVolume.Size,
                            vvolHandle = vvolHandle,
                            vvolInfo = vvolInfo,
                        } );

                }
                catch (SwClusterServiceException ex)
                {
                    // Only SwClusterServiceException is turned into a per-volume fault. Any other
                    // exception leaves the loop and fails the entire request.
                    Logger.Error($"MiveRel Cluster Exception: In BindVirtualVolume for Volume '{vvolId}': '{ex.Message}', InnerException = '{ex.InnerException?.Message}'.");
                    batchVirtualVolumeHandleResultList.Add(new BatchVirtualVolumeHandleResult()
                    {
                        vvolId = vvolId,
                        fault = new StorageFault()
                        {
                            faultMessageId = "Failed to bind volume",
                        }
                    });

                }

            }

            Logger.Debug("bindVirtualVolume: Exiting.");
            return new bindVirtualVolumeResponse(batchVirtualVolumeHandleResultList.ToArray());
        }

        public unbindVirtualVolumeResponse unbindVirtualVolume(unbindVirtualVolumeRequest request)
        {
            Logger.Debug("Entered unbindVirtualVolume("+
                        $"request.vvolHandle.Count = {request.vvolHandle?.Count()}, " +
                        $"request.unbindContext={request.unbindContext}");

            // Same Aggregate pattern as setPEContext. A null handle list yields null and takes the
            // EMPTY branch.
            string vvolHandleListAsString = request.vvolHandle?.Aggregate("", (current, vvolHandle) => current +
                                                                                                        $"[uniqueIdentifier = {vvolHandle.uniqueIdentifier}, " +
                                                                                                        $"vvolSecondaryId = {vvolHandle.vvolSecondaryId}, " +
                                                                                                        $"peInBandId.lunId = {vvolHandle.peInBandId?.lunId}, " +
                                                                                                        $"peInBandId.protocolEndpointType = {vvolHandle.peInBandId?.protocolEndpointType}] ");
            if (!string.IsNullOrEmpty(vvolHandleListAsString) )
            {
                Logger.Debug("unbindVirtualVolume: List of HostPE: {0}", vvolHandleListAsString);
            }
            else
            {
                Logger.Debug("unbindVirtualVolume: List of Vvol Handles is EMPTY");
            }

            // The session check follows the logging, so a refused request is still logged.
            GetVasaSessionContext();

            var batchReturnStatusList = new List<BatchReturnStatus>();

            // vvolHandle must be non-null for the foreach. Each unbind is independent: a success
            // entry holds only uniqueId, and a failure of any exception type adds errorResult with
            // the exception's type name and message.
            foreach (var handle in request.vvolHandle)
            {
                try
                {
                    VASAProviderPlugin.Instance.UnbindVirtualVolume(handle.uniqueIdentifier);
                    batchReturnStatusList.Add(new BatchReturnStatus()
                    {
                        uniqueId = handle.uniqueIdentifier
                    });
                }
                catch (Exception ex)
                {
                    Logger.Error($"MiveRel Cluster Exception: In UnbindVirtualVolume for Volume '{handle.uniqueIdentifier}': '{ex.Message}', InnerException = '{ex.InnerException?.Message}'.");
                    batchReturnStatusList.Add(new BatchReturnStatus()
                    {
                        uniqueId = handle.uniqueIdentifier,
                        errorResult = new object[] { ex.GetType().Name, ex.Message }
                    });
                }
            }

            Logger.Debug("unbindVirtualVolume: Exiting.");
            return new unbindVirtualVolumeResponse(batchReturnStatusList.ToArray());
        }

        public queryProtocolEndpointForArrayResponse queryProtocolEndpointForArray(queryProtocolEndpointForArrayRequest request)
        {
            Logger.Debug("Entered queryProtocolEndpointForArray(" +
                        $"arrayId.Count = {request.arrayId?.Count()}, " +
                        $"arrayId[0]={request.arrayId?.FirstOrDefault()}");
            GetVasaSessionContext();

            // Passes null rather than the requested array ids, so all protocol endpoint uids are
            // returned.
            var peList = VASAProviderPlugin.Instance.GetProtocolEndpointsUids(null);

            Logger.Debug("queryProtocolEndpointForArray: {0} ProtocolEndpointsUids reported.", peList.Count());

            return new queryProtocolEndpointForArrayResponse(peList.ToArray());
        }

        public queryProtocolEndpointResponse queryProtocolEndpoint(queryProtocolEndpointRequest request)
        {
            Logger.Debug("Entered queryProtocolEndpoint(" +
                         $"peId.Count = {request.peId?.Count()}, " +
                         $"peId[0]={request.peId?.FirstOrDefault()}");

            GetVasaSessionContext();

            // The requested ids go to the plugin, which does the selection.
            var peArray = VASAProviderPlugin.Instance.GetProtocolEndpoints(request.peId);

            Logger.Debug("queryProtocolEndpoint: {0} protocolEndpoints reported.", peArray.Count() );

            // An empty selection gives a parameterless response rather than an empty array.
            if (!peArray.Any())
            {
                return new queryProtocolEndpointResponse();
            }

            return new queryProtocolEndpointResponse(peArray);
        }


        public setStorageContainerContextResponse setStorageContainerContext(setStorageContainerContextRequest request)
        {
            Logger.Debug("Entered setStorageContainerContext(" +
                        $"containerId = {request.containerId}, " +
                        $"userId={request.userId}");
            GetVasaSessionContext();

            // The same constant cookie string is returned for every container and user.
            return new setStorageContainerContextResponse("iscsicookie");
        }



        public queryVirtualVolumeResponse queryVirtualVolume(queryVirtualVolumeRequest request)
        {
            Logger.Debug("Entered queryVirtualVolume()");

            GetVasaSessionContext();

            string searchConstraintsListAsString = "";

            // searchConstraint must be non-null. Values are quoted so an empty value shows as ""
            // and a missing one as NULL; for example, key k with a null value logs "[key = k,
            // value = NULL] ".
            foreach (var constraint in request.searchConstraint)
            {
                var constraintValue = (constraint.value != null) ? $"\"{constraint.value}\"" : "NULL" ;
                searchConstraintsListAsString += $"[key = {constraint.key}, " +
                                                 $"value = {constraintValue}] ";
            }

            if (!string.IsNullOrEmpty(searchConstraintsListAsString))
            {
                Logger.Debug("queryVirtualVolume: List of Search Constraints: {0}", searchConstraintsListAsString);
            }
            else
            {
                Logger.Debug("queryVirtualVolume: List of Search Constraints is EMPTY");
            }

            // Matching against the constraints is done by the plugin.
            var vvolIdList = VASAProviderPlugin.Instance.GetVirtualVolumeUids(request.searchConstraint);

            Logger.Debug("queryVirtualVolume: {0} Vvol Ids List reported.", vvolIdList.Count());

            // No matches give a parameterless response rather than an empty array.
            if (!vvolIdList.Any())
            {
                Logger.Debug("queryVirtualVolume: No Virtual Volumes found by specified Search Constraints.");
                return new queryVirtualVolumeResponse();
            }

            return new queryVirtualVolumeResponse(vvolIdList.ToArray());
        }

        public queryVirtualVolumeInfoResponse queryVirtualVolumeInfo(queryVirtualVolumeInfoRequest request)
        {
            Logger.Debug("Entered queryVirtualVolumeInfo(" +
                         $"vvolId.Count = {request.vvolId?.Count()}, " +
                         $"vvolId[0]={request.vvolId?.FirstOrDefault()}");

            GetVasaSessionContext();

            // A null vvolId list yields a null array, which is passed to the response as is.
            VirtualVolumeInfo[] vvolInfoArray = request.vvolId?.Select( element => VASAProviderPlugin.Instance.GetVirtualVolumeInfo(element) ).ToArray();

            string vvolMetaDataAsString = "";

            // Only the first volume's metadata is logged. The ?? substitutes an empty array so
            // that a missing volume or missing metadata does not break the foreach.
            foreach (var metaDataPair in vvolInfoArray?.FirstOrDefault()?.metadata ?? new NameValuePair[0])
            {
                var metaDataValue = (metaDataPair.parameterValue != null) ? $"\"{metaDataPair.parameterValue}\"" : "NULL";
                vvolMetaDataAsString += $"[parameterName = {metaDataPair.parameterName}, " +
                                        $"parameterValue = {metaDataValue}] ";
            }

            if (!string.IsNullOrEmpty(vvolMetaDataAsString))
            {
                Logger.Debug("queryVirtualVolumeInfo: List of metadata: {0}", vvolMetaDataAsString);
            }
            else
            {
                Logger.Debug("queryVirtualVolumeInfo: List of metadata is EMPTY");
            }

            return new queryVirtualVolumeInfoResponse(vvolInfoArray);
        }


        public void updateVirtualVolumeMetaData(updateVirtualVolumeMetaDataRequest request)
        {
            Logger.Debug("Entered updateVirtualVolumeMetaData(vvolId = {0}, keyValuePair.Count = {1})", request.vvolId, request.keyValuePair?.Count() );

            // Here the session check precedes the logging, unlike setPEContext and
            // unbindVirtualVolume.
            GetVasaSessionContext();

            // Starts as null. String concatenation treats null as empty, so the first += yields
            // just the first block. With no pairs it stays null and the EMPTY branch is logged.
            string metaDataListAsString = null;

            // keyValuePair must be non-null for the foreach.
            foreach (var metaData in request.keyValuePair)
            {
                var metaDataValue = (metaData.parameterValue != null) ? $"\"{metaData.parameterValue}\"" : "NULL";
                metaDataListAsString += $"[parameterName = {metaData.parameterName}, " +
                                        $"parameterValue = {metaDataValue}] ";
            }

            if (!string.IsNullOrEmpty(metaDataListAsString))
            {
                Logger.Debug("updateVirtualVolumeMetaData: List of keyValuePair: {0}", metaDataListAsString);
            }
            else
            {
                Logger.Debug("updateVirtualVolumeMetaData: List of keyValuePair is EMPTY");
            }

            // Storing the metadata is left to the plugin.
            VASAProviderPlugin.Instance.UpdateVirtualVolumeMetaData(request.vvolId, request.keyValuePair);
        }

        public createVirtualVolumeResponse createVirtualVolume(createVirtualVolumeRequest request)
        {
            Logger.Debug("Entered createVirtualVolume()");
            GetVasaSessionContext();

            // Null when the request has no storage profile, in which case null is passed on to
            // CreateVirtualVolume.
            var storageProfileId = request.storageProfile?.profileId;

            // Temporary info holding only the request metadata, so getMetadataParameterValue can
            // read the volume type and name from it.
            VirtualVolumeInfo vvolInfo = new VirtualVolumeInfo()
            {
                metadata = request.metadata
            };

            // The VMW_VVolType value is parsed case-sensitively into the enum. A missing value or
            // a name not in the enum makes Enum.Parse throw before anything is created.
            var virtualVolumeType = (VirtualVolumeTypeEnum)Enum.Parse(typeof(VirtualVolumeTypeEnum), vvolInfo.getMetadataParameterValue("VMW_VVolType"));
            var virtualVolumeName = vvolInfo.getMetadataParameterValue("VMW_VVolName");
            Logger.Debug("Trying to create Virtual Volume (Name = '{0}', SizeInMB = {1}, Type = '{2}', ContainerId = '{3}', StorageProfileId = '{4}', , StorageProfileName = '{5}') ...", 
                                      virtualVolumeName, request.sizeInMB, virtualVolumeType, request.containerId, request.storageProfile?.profileId, request.storageProfile?.name);

            // The two profile id comparisons only add a log line; neither changes how the volume
            // is created.
            if (storageProfileId != null)
            {
                if (storageProfileId.Equals("7508ed62-e4a9-4cf1-9ef9-fb1f07b72bc1"))
                {
                    Logger.Debug("createVirtualVolume: Using of 'VMware thick profile' detected.");
                }

                if (storageProfileId.Equals("f4e5bade-15a2-4805-bf8e-52318c4ce443"))
                {
                    Logger.Debug("createVirtualVolume: Using of 'VVol No Requirements Policy' detected.");
                }
            }

            DtoVirtualVolume virtualVolume = null;
            // Both catches only log, leaving virtualVolume null, so the null check below turns any
            // creation failure into a single StorageFault. MiveRelClusterException must precede
            // the general catch for the compiler to accept the order.
            try
            {
                virtualVolume = VASAProviderPlugin.Instance.ClusterService.CreateVirtualVolume(virtualVolumeName, request.sizeInMB, virtualVolumeType.ToString(), request.containerId, storageProfileId);
            }
            catch (MiveRel.ClusterService.Common.MiveRelClusterException ex)
            {
                string nested = ex.InnerException?.Message ?? "NULL";
                Logger.Error($"MiveRel Cluster Exception: In CreateVirtualVolume: '{ex.Message}'; Inner exception: {nested}.");
            }
            catch (Exception ex)
            {
                string nested = ex.InnerException?.Message ?? "NULL";
                Logger.Error($"General Exception: In CreateVirtualVolume: '{ex.Message}'; Inner exception: {nested}.");
            }

            if(virtualVolume == null)
            {
                Logger.Error("CreateVirtualVolume returned null reference to Virtual Volume.");
                var faultReason = new FaultReason(new FaultReasonText("Internal error while creating new volume.", "en"));
                throw new FaultException<StorageFault>(new StorageFault(), faultReason);
            }

            // The contract vvolId is derived from the cluster uid through VvolIdMapper, and
            // uniqueIdentifier and vvolId hold the same value.
            vvolInfo.uniqueIdentifier = VvolIdMapper.UidToVvolId(virtualVolume.Uid);
            vvolInfo.vvolId = vvolInfo.uniqueIdentifier;
            Logger.Info($"createVirtualVolume: Created VirtualVolume (vvolInfo.vvolId = {vvolInfo.vvolId})");

            // Metadata is stored under the new vvolId only after the volume exists.
            VASAProviderPlugin.Instance.UpdateVirtualVolumeMetaData(vvolInfo.vvolId, request.metadata);

            // The volume already exists, but the reply is a Running task at progress 10 that
            // getTaskUpdate completes later. The taskId has the form "<arrayId>_task_<guid>", for
            // example "arr_task_" followed by a new GUID. StorageArray must be non-null, and name
            // becomes "createVirtualVolume" through GetCurrentMethod.
            TaskInfo taskInfo = new TaskInfo()
            {
                arrayId = VASAProviderPlugin.Instance.StorageArray.uniqueIdentifier,
                estimatedTimeToComplete = DateTime.Parse("1970-01-01T00:00:00.000+00:00"),
                name = GetCurrentMethod(),
                progress = 10,
                startTime = DateTime.Now,
                taskId = $"{VASAProviderPlugin.Instance.StorageArray.uniqueIdentifier}_task_{Guid.NewGuid()}",
                taskState = TaskStateEnum.Running.ToString(),
                plannedVvolId = vvolInfo.vvolId
            };
            Logger.Info($"createVirtualVolume: Created Task (taskInfo.taskId = {taskInfo.taskId})");

            // The random GUID in the key keeps ids distinct, and the TryAdd result is not checked.
            _taskList.TryAdd(taskInfo.taskId, taskInfo);

            return new createVirtualVolumeResponse(taskInfo);
        }

        public resizeVirtualVolumeResponse resizeVirtualVolume(resizeVirtualVolumeRequest request)
        {
            Logger.Debug("Entered resizeVirtualVolume(vvolId = {0}, sizeInMB = {1}, containerCookie = {2})", request.vvolId, request.sizeInMB, request.containerCookie);
            // Rejected before any session check.
            throw new NotSupportedException();
        }

        public void deleteVirtualVolume(deleteVirtualVolumeRequest request)
        {
            Logger.Debug("Entered deleteVirtualVolume(vvolId = {0}, containerCookie = {1})", request.vvolId, request.containerCookie);
            GetVasaSessionContext();

            try
            {
                // The contract vvolId is mapped back to the cluster uid for deletion.
                VASAProviderPlugin.Instance.ClusterService.DeleteObject(VvolIdMapper.VvolIdToUid(request.vvolId));
            }
            catch (MiveRel.ClusterService.Common.MiveRelClusterException ex)
            {
                Logger.Error($"MiveRel Cluster Exception: In DeleteObject: '{ex.Message}', InnerException = '{ex.InnerException?.Message}'.");
                // Both catch paths give the caller the same StorageFault reason; only the log
                // prefix tells a cluster exception from any other.
                throw new FaultException<StorageFault>(new StorageFault(), new FaultReason(new FaultReasonText("Failed to delete the volume.", "en")));
            }
            catch (Exception ex)
            {
                Logger.Error($"General Exception: In DeleteObject: '{ex.Message}', InnerException = '{ex.InnerException?.Message}'.");
                throw new FaultException<StorageFault>(new StorageFault(), new FaultReason(new FaultReasonText("Failed to delete the volume.", "en")));
            }
            Logger.Debug("deleteVirtualVolume: Exiting.");
        }

        public getTaskUpdateResponse getTaskUpdate(getTaskUpdateRequest request)
        {
            Logger.Debug("Entered getTaskUpdate(taskId = {0})", request.taskId);
            // Polling requires a live session like the other operations.
            GetVasaSessionContext();

            TaskInfo taskInfo;
            // An unknown id, or one already removed after completion, gives a parameterless
            // response.
            if (!_taskList.TryGetValue(request.taskId, out taskInfo))
            {
                return new getTaskUpdateResponse();
            }

            // A createVirtualVolume task completes on its first poll. For example, a task at
            // progress 10 and Running becomes progress 100, Success, with result set to its
            // planned vvolId.
            if (taskInfo.name.Equals("createVirtualVolume"))
            {
                Logger.Debug($"getTaskUpdate: Completing task of 'createVirtualVolume' (taskId = {request.taskId}, plannedVvolId = {taskInfo.plannedVvolId})");
                taskInfo.progress = 100;
                taskInfo.taskState = TaskStateEnum.Success.ToString();
                taskInfo.result = taskInfo.plannedVvolId;
            }

            // The stored state string is parsed back into the enum. Success and Error tasks are
            // removed here, so a second poll for the same id returns an empty response; the caller
            // has to keep the first completed reply.
            var taskState = (TaskStateEnum) Enum.Parse(typeof(TaskStateEnum), taskInfo.taskState);
            // Remove completed or failed tasks from in-memory task queue
            if ((taskState == TaskStateEnum.Success) || (taskState == TaskStateEnum.Error) )
            {
                _taskList.TryRemove(request.taskId, out _);
            }

            return new getTaskUpdateResponse(taskInfo);
        }

        public cancelTaskResponse cancelTask(cancelTaskRequest request)
        {
            Logger.Debug("Entered cancelTask(taskId = {0})", request.taskId);
            // Rejected before any session check, so no task can be cancelled.
            throw new NotSupportedException();
        }

        public queryComplianceResultResponse queryComplianceResult(queryComplianceResultRequest request)
        {
            // compliance must be non-null and non-empty: this log line calls Count() without a
            // null check, and the result below indexes element 0.
            Logger.Debug("Entered queryComplianceResult(compliance.Count = {0})", request.compliance.Count() );
            GetVasaSessionContext();

            string complianceAsString = request.compliance?.Aggregate("", (current, compliance) => current +
                                                                                                   $"[objectId.Count = {compliance.objectId?.Count()}, " +
                                                                                                   $"objectId[0] = {compliance.objectId?.FirstOrDefault()}, " +
                                                                                                   $"profileId = {compliance.profileId}, " +
                                                                                                   $"generationId = {compliance.generationId}] ");

            if (!string.IsNullOrEmpty(complianceAsString))
            {
                Logger.Debug("queryComplianceResult: List of Compliance: {0}", complianceAsString);
            }
            else
            {
                Logger.Debug("queryComplianceResult: List of Compliance is EMPTY");
            }

            // Reports the first object of the first entry as compliant with that entry's profile,
            // at the current local time. Other entries and other objects are not answered.
            var complianceResult = new ComplianceResult
            {
                checkTime = DateTime.Now, 
                complianceStatus = ComplianceStatusEnum.compliant.ToString(),
                objectId = request.compliance[0].objectId[0],
                profileId = request.compliance[0].profileId,
                profileMismatch = false 
            };

            return new queryComplianceResultResponse( new[] { complianceResult });
        }

        public prepareToSnapshotVirtualVolumeResponse prepareToSnapshotVirtualVolume(prepareToSnapshotVirtualVolumeRequest request)
        {
            Logger.Debug("Entered prepareToSnapshotVirtualVolume(vvolId = {0}, storageProfileName = {1}, containerCookie = {2}, snapType = {3})", request.vvolId, request.storageProfile?.name ?? "null", request.containerCookie, request.snapType);
            // Snapshot preparation, like the operations below it, is rejected with
            // NotSupportedException after logging and without a session check.
            throw new NotSupportedException();
        }

        public snapshotVirtualVolumeResponse snapshotVirtualVolume(snapshotVirtualVolumeRequest request)
        {
            Logger.Debug("Entered snapshotVirtualVolume(snapshotInfo[0].uniqueIdentifier = {0}, timeoutMS = {1}, containerCookie = {2})", request.snapshotInfo[0].uniqueIdentifier, request.timeoutMS, request.containerCookie);
            // The log line indexes snapshotInfo[0], so an empty list fails there before the
            // NotSupportedException is thrown.
            throw new NotSupportedException();
        }

        public revertVirtualVolumeResponse revertVirtualVolume(revertVirtualVolumeRequest request)
        {
            Logger.Debug("Entered revertVirtualVolume(vvolId = {0}, snapshotVvolId = {1}, containerCookie = {2})", request.vvolId, request.snapshotVvolId, request.containerCookie);
            throw new NotSupportedException();
        }

        public fastCloneVirtualVolumeResponse fastCloneVirtualVolume(fastCloneVirtualVolumeRequest request)
        {
            Logger.Debug("Entered fastCloneVirtualVolume(vvolId = {0}, newProfileName = {1}, metadata.Count = {2}, containerCookie = {3})", request.vvolId, request.newProfile.name, request.metadata.Count(), request.containerCookie);
            throw new NotSupportedException();
        }

        public copyDiffsToVirtualVolumeResponse copyDiffsToVirtualVolume(copyDiffsToVirtualVolumeRequest request)
        {
            Logger.Debug("Entered copyDiffsToVirtualVolume(srcVVolId = {0}, srcBaseVVolId = {1}, dstVVolId = {2}, containerCookie = {3})", request.srcVVolId, request.srcBaseVVolId, request.dstVVolId, request.containerCookie);
            throw new NotSupportedException();
        }

        public unsharedBitmapVirtualVolumeResponse unsharedBitmapVirtualVolume(unsharedBitmapVirtualVolumeRequest request)
        {
            Logger.Debug("Entered unsharedBitmapVirtualVolume(vvolId = {0}, baseVvolId = {1}, segmentStartOffsetBytes = {2}, segmentLengthBytes = {3}, chunkSizeBytes = {4})", request.vvolId, request.baseVvolId, request.segmentStartOffsetBytes, request.segmentLengthBytes, request.chunkSizeBytes);
            throw new NotSupportedException();
        }

        public unsharedChunksVirtualVolumeResponse unsharedChunksVirtualVolume(unsharedChunksVirtualVolumeRequest request)
        {
            Logger.Debug("Entered unsharedChunksVirtualVolume(vvolId = {0}, baseVvolId = {1}, segmentStartOffsetBytes = {2}, segmentLengthBytes = {3})", request.vvolId, request.baseVvolId, request.segmentStartOffsetBytes, request.segmentLengthBytes);
            throw new NotSupportedException();
        }

        public cloneVirtualVolumeResponse cloneVirtualVolume(cloneVirtualVolumeRequest request)
        {
            Logger.Debug("Entered cloneVirtualVolume(vvolId = {0}, newContainerId = {1}, newProfileName = {2}, metadata.Count = {3}, containerCookie = {4})", request.vvolId, request.newContainerId, request.newProfile.name, request.metadata.Count(), request.containerCookie);
            throw new NotSupportedException();
        }

    }

}
