/*
 * Exposes cluster administration to WMI. A published instance per cluster service carries a key
 * and a health probe. Static management methods validate their arguments and forward each request
 * to WMIProviderPlugin.Instance.ClusterService, or to the plugin itself for object info. They then
 * turn the outcome into a status string plus out parameters. The constructor publishes the
 * instance through InstrumentationManager and Dispose revokes it, so each instance is visible to
 * WMI clients from construction until disposal. Query methods that take an outputFormat render
 * either serialized XML or a bracketed text form, and GetOutputFormats lists the accepted names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Instrumentation;
using MiveRel.ClusterService.Common;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using MiveRel.Utils;
using MiveRel.Utils.Log;

namespace MiveRel.ClusterService.Plugins.WMI
{
    /// <summary>
    /// Registers the class with WMI under the name MIVEREL_ClusterService, which is the class name
    /// WMI clients query, so changing this value changes what they must ask for.
    /// </summary>
    [ManagementEntity(Name = "MIVEREL_ClusterService")]
    public class MIVEREL_ClusterService : IDisposable
    {
        /// <summary>
        /// Set by every call to Dispose(bool), so once it is true, later calls skip the revoke.
        /// </summary>
        private bool m_disposed;
        /// <summary>
        /// Cluster service identifier given to the constructor; it is the only per-instance state
        /// and is exposed to WMI as the key Pid.
        /// </summary>
        protected string m_InstanceID;
        /// <summary>
        /// Resolved through the plugin singleton on each access, which lets the static management
        /// methods log without any instance and picks up whatever logger the plugin holds at call
        /// time.
        /// </summary>
        protected static ILogger Logger { get { return WMIProviderPlugin.Instance.Logger;} }

        /// <summary>
        /// Chooses how query methods render results. Callers name a member as a string that
        /// Enum.TryParse matches, and GetOutputFormats reports the member names.
        /// </summary>
        private enum EOutputFormat
        {
            /// <summary>
            /// First member, so it is the default value and the one used when outputFormat is null
            /// or empty; it selects the concatenated bracketed text form.
            /// </summary>
            HumanReadable,
            /// <summary>
            /// Selects serialization of the result list through ObjectSerializer to an XElement
            /// string.
            /// </summary>
            XML
        }


        #region Management Entity

        // The key attribute identifies this property as holding a unique value
        // for this instance of the cluster service entity.
        [ManagementKey]
        public string Pid
        {
            // Read-only and fixed after construction; WMI clients tell published instances apart
            // by this value.
            get { return m_InstanceID; }
        }

        /// <summary>
        /// The getter runs whenever the property is read, so the reported status reflects plugin
        /// state at query time, not at publish time.
        /// </summary>
        [ManagementProbe]
        public string Status
        {
            // Yields only two values: OK when the plugin reports the cluster service as
            // initialized, Failure otherwise.
            get { return WMIProviderPlugin.Instance.IsClusterServiceInitialized() ? "OK" : "Failure"; }
        }

        /// <summary>
        /// Constructing an instance makes it visible to WMI at once; the creator owns it and must
        /// dispose it to withdraw it.
        /// </summary>
        public MIVEREL_ClusterService(string clusterServicePid)
        {
            // Assigned before Publish so the key already holds the identifier when the instance
            // becomes visible.
            m_InstanceID = clusterServicePid;
            // Paired with the Revoke in Dispose(bool); without that call the instance stays
            // published.
            InstrumentationManager.Publish(this);
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            // Runs the managed cleanup path; SuppressFinalize follows the standard dispose pattern
            // so a derived type with a finalizer is not finalized again.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Virtual so a subclass can release its own resources and then call this base version.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Revoke runs only on the first call made with disposing true. A call with false only
            // sets the flag, and every later call then skips Revoke as well.
            if (!m_disposed && disposing)
            {
                // Withdraws the instance from WMI so clients no longer see it.
                InstrumentationManager.Revoke(this);
            }

            m_disposed = true;
        }

        #endregion

        #region Management Methods

        /// <summary>
        /// Every management task follows one pattern. Missing or invalid arguments throw
        /// ArgumentException. A MiveRelClusterException from the service becomes the returned
        /// status message. Any other exception propagates to the WMI caller. The string "Success"
        /// is returned only after the service call completes.
        /// </summary>
        [ManagementTask]
        public static string SaveClusterState([ManagementName("file")] string file)
        {
            // Only null or empty is rejected here; whether the path exists or can be written is
            // left to the service.
            if (string.IsNullOrEmpty(file))
                throw new ArgumentException("Name of the file with cluster state was not provided", "file");


            try
            {
                WMIProviderPlugin.Instance.ClusterService.SaveClusterState(file);
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }

            return "Success";
        }


        [ManagementTask]
        public static string LoadClusterState([ManagementName("file")] string file)
        {
            // Same rule as SaveClusterState; the file name reaches the service unchanged.
            if (string.IsNullOrEmpty(file))
                throw new ArgumentException("Name of the file with cluster state was not provided", "file");


            try
            {
                WMIProviderPlugin.Instance.ClusterService.LoadClusterState(file);

            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }

            return "Success";
        }


        [ManagementTask]
        public static string CreateCluster(    [ManagementName("name")]        string name,
                                                [ManagementName("login")]       string login, 
                                                [ManagementName("password")]    string password,
                                                [ManagementName("description")] string description, 
                                                [ManagementName("clusterUid")]  out string clusterUid)
        {
            // Logs each argument except the password, which is masked as [hidden]; a null
            // description is written as the word null.
            Logger.Info("CreateCluster(name = " + name + ", login = " + login + ", password = " + "[hidden]" + ", description = " + (description != null ? description : "null") + ")");

            // Out parameters must be assigned before any throw or early return, so the uid is set
            // empty first and stays empty unless creation succeeds.
            clusterUid = String.Empty;

            // Checks run in the order name, login, password, so a call missing several values
            // reports only the first one missing.
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("Name of the cluster is not provided", "name");

            if (string.IsNullOrEmpty(login))
                throw new ArgumentException("Desired Login to the cluster is not provided", "login");

            if (string.IsNullOrEmpty(password))
                throw new ArgumentException("Desired Password to the cluster is not provided", "password");

            // Stays null until the service call returns, so the null check below covers a service
            // that returns no data without throwing.
            SwClusterData result = null;
            try
            {
                // Description is accepted and logged, but only name, login and password are passed
                // to the service.
                result = WMIProviderPlugin.Instance.ClusterService.CreateCluster(name, login, password);
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }
            
            // A null result without an exception is reported as the bare word Failed, distinct
            // from the formatted status text of a caught exception.
            if (result == null)
                return "Failed";

            clusterUid = result.Uid;
            Logger.Info("CreateCluster return: Success (clusterUid = " + clusterUid + ")");
            return "Success";
        }


        [ManagementTask]
        public static string DeleteCluster(    [ManagementName("clusterId")]        string clusterId)
        {
            Logger.Info("DeleteCluster(clusterId = " + clusterId + ")");

            // Unlike UnbindStorageNode and DeleteObject, no uid-versus-type check is made, so any
            // non-empty string reaches the service.
            if (string.IsNullOrEmpty(clusterId))
                throw new ArgumentException("Invalid object Uid", "clusterId");

            try
            {
                WMIProviderPlugin.Instance.ClusterService.DeleteCluster(clusterId);
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }

            Logger.Info("DeleteCluster return: Success ()");
            return "Success";
        }


        [ManagementTask]
        public static string BindStorageNode(    [ManagementName("name")]               string name, 
                                                    [ManagementName("ipAddress")]          string ipAddress, 
                                                    [ManagementName("port")]               int port, 
                                                    [ManagementName("login")]              string login,
                                                    [ManagementName("password")]           string password, 
                                                    [ManagementName("description")]        string description, 
                                                    [ManagementName("storageNodeUid")]     out string storageNodeUid)
        { 
            Logger.Info("BindStorageNode(name = " + name + ", ipAddress = " + ipAddress + ", port = " + port + ", login = " + login + ", password = " + "[hidden]" + ", description = " + description + ")");

            storageNodeUid = String.Empty;

            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("Name of the storage node is not provided", "name");

            if (string.IsNullOrEmpty(ipAddress))
                throw new ArgumentException("IP Address of storage node interface that available for MiveRel Control Connections is not provided", "ipAddress");

            // Only zero is rejected; negative values and values above 65535 pass this check and go
            // to the service unchanged.
            if (port == 0)
                throw new ArgumentException("Control port of the storage node can't be zero", "port");

            if (string.IsNullOrEmpty(login))
                throw new ArgumentException("Login to the storage node is not provided", "login");

            if (string.IsNullOrEmpty(password))
                throw new ArgumentException("Password address of the storage node is not provided", "password");

            DtoStorageNode result = null;
            try
            {
                // Description is not validated and may be null when forwarded.
                result = WMIProviderPlugin.Instance.ClusterService.BindStorageNode(name, ipAddress, port, login, password, description);
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }

            if (result == null)
                return "Failed";

            storageNodeUid = result.Uid;
            Logger.Info("BindStorageNode return: Success (storageNodeUid = " + storageNodeUid + ")");
            return "Success";            
        }


        [ManagementTask]
        public static string UnbindStorageNode(    [ManagementName("storageNodeUid")]        string storageNodeUid)
        {
            Logger.Info("UnbindStorageNode(storageNodeUid = " + storageNodeUid + ")");
            
            if (string.IsNullOrEmpty(storageNodeUid))
                throw new ArgumentException("storageNodeUid is null or empty", "storageNodeUid");

            // The uid must belong to a storage node. The expected type is the C# name of
            // MIVEREL_ClusterStorageNode, so renaming that class changes this check.
            if (!WMIProviderPlugin.Instance.IsValidObjectUidVsType(storageNodeUid, typeof(MIVEREL_ClusterStorageNode).Name))
                throw new ArgumentException("Invalid Uid for Storage Node");

            try
            {
                // Reached only after the uid has passed the storage-node type check above.
                WMIProviderPlugin.Instance.ClusterService.UnbindStorageNode(storageNodeUid);
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }

            Logger.Info("UnbindStorageNode return: Success ()");
            return "Success";
        }


        [ManagementTask]
        public static string CreateStorageNodeProfile(  [ManagementName("storageNodeUid")]             string storageNodeUid, 
                                                        [ManagementName("creationStrategy")]		string creationStrategy,
                                                        [ManagementName("name")]                    string name,
                                                        [ManagementName("description")]            string description,
                                                        [ManagementName("storageNodeProfileUid")]   out string storageNodeProfileUid)
        {
            Logger.Info("CreateStorageNodeProfile(storageNodeUid = " + storageNodeUid + ", creationStrategy = " + creationStrategy + ", name = " + name + ", description = " + description + ")");

            storageNodeProfileUid = String.Empty;

            if (string.IsNullOrEmpty(storageNodeUid))
                throw new ArgumentException("Id of node for StorageNodeProfile is not provided", "storageNodeUid");

            // Only the node uid and the creation strategy are required; name and description may
            // be null or empty.
            if (string.IsNullOrEmpty(creationStrategy))
                throw new ArgumentException("Name of strategy for StorageNodeProfile creation is not provided", "creationStrategy");

            DtoStorageNodeProfile result = null;
            try
            {
                // The creation strategy string is passed as given; its allowed values are decided
                // by the service.
                result = WMIProviderPlugin.Instance.ClusterService.CreateStorageNodeProfile(storageNodeUid, creationStrategy, name, description);
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }

            if (result == null)
                return "Failed";

            storageNodeProfileUid = result.Uid;
            Logger.Info("CreateStorageNodeProfile return: Success (storageNodeProfileUid = " + storageNodeProfileUid + ")");
            return "Success";
        }


        [ManagementTask]
        public static string AddNetworkInterfaceToStorageNodeProfile(    [ManagementName("profileUid")]           string profileUid,
                                                                        [ManagementName("ipAddress")]            string ipAddress)
        {
            Logger.Info("AddNetworkInterfaceToStorageNodeProfile(profileUid = " + profileUid + ", ipAddress = " + ipAddress + ")");
            
            if (string.IsNullOrEmpty(profileUid))
                throw new ArgumentException("Id of StorageNodeProfile is not provided", "profileUid");

            // The address is not parsed or format-checked here; any non-empty string is sent to
            // the service.
            if (string.IsNullOrEmpty(ipAddress))
                throw new ArgumentException("Network Interface IP Address is not provided", "ipAddress");

            try
            {
                WMIProviderPlugin.Instance.ClusterService.AddNetworkInterfaceToStorageNodeProfile(profileUid, ipAddress);
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }


            Logger.Info("AddNetworkInterfaceToStorageNodeProfile return: Success ()");
            return "Success";
        }


        [ManagementTask]
        public static string RemoveNetworkInterfaceFromStorageNodeProfile(    [ManagementName("profileUid")]           string profileUid,
                                                                                [ManagementName("ipAddress")]            string ipAddress)
        {
            Logger.Info("RemoveNetworkInterfaceFromStorageNodeProfile(profileUid = " + profileUid + ", ipAddress = " + ipAddress + ")");

            if (string.IsNullOrEmpty(profileUid))
                throw new ArgumentException("Id of StorageNodeProfile is not provided", "profileUid");

            if (string.IsNullOrEmpty(ipAddress))
                throw new ArgumentException("Network Interface IP Address is not provided", "ipAddress");

            try
            {
                WMIProviderPlugin.Instance.ClusterService.RemoveNetworkInterfaceFromStorageNodeProfile(profileUid, ipAddress);
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }

            Logger.Info("RemoveNetworkInterfaceFromStorageNodeProfile return: Success ()");
            return "Success";
        }


        [ManagementTask]
        public static string GetStorageNodeProfileNetworkInterfaces(  [ManagementName("profileUid")]               string profileUid,
                                                                    [ManagementName("outputFormat")]            string outputFormat,
                                                                    [ManagementName("networkInterfacesDtoList")]out string networkInterfacesDtoList)
        {
            // Only the profile uid is logged; the requested output format is not.
            Logger.Info("GetStorageNodeProfileNetworkInterfaces(profileUid = " + profileUid + ")");

            networkInterfacesDtoList = string.Empty;

            // Defaults to HumanReadable for null or empty input. This TryParse overload is
            // case-sensitive and also accepts numeric strings, so XML and 1 select XML, xml is
            // rejected, and 7 parses to an unnamed value that takes the text branch below.
            EOutputFormat outputFormatEnum = EOutputFormat.HumanReadable;
            if (!string.IsNullOrEmpty(outputFormat) && !Enum.TryParse(outputFormat, out outputFormatEnum))
                throw new ArgumentException("Invalid value of outputFormat. Call GetOutputFormats for the list of valid values.", "outputFormat");


            // The format is validated before the uid, so a call with both wrong reports the format
            // error.
            if (string.IsNullOrEmpty(profileUid))
                throw new ArgumentException("Id of StorageNodeProfile is not provided", "profileUid");

            List<DtoNetworkInterfaceProfile> result = null;
            try
            {
                result = WMIProviderPlugin.Instance.ClusterService.GetStorageNodeProfileNetworkInterfaces(profileUid);
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }

            // Only a null list counts as Failed; an empty list succeeds and yields an empty XML
            // list or an empty string.
            if (result == null)
                return "Failed";

            if (outputFormatEnum == EOutputFormat.XML)
            {
                // Serializes the whole list as ObjectSerializer writes it, rather than just the
                // four fields of the text form.
                networkInterfacesDtoList = ObjectSerializer<List<DtoNetworkInterfaceProfile>>.ToXElement(result).ToString();
            }
            else
            {
                // Concatenates one bracketed record per interface with no separator, starting from
                // an empty string. Two interfaces give [Uid = a, NetAddress = ..., PortNumber =
                // ..., InterfaceUsagePurpose = ...][Uid = b, ...], and the usage purpose is
                // written with ToString.
                networkInterfacesDtoList = result.Aggregate("", (current, interfaceProfile) =>
                    current + string.Format("[Uid = {0}, NetAddress = {1}, PortNumber = {2}, InterfaceUsagePurpose = {3}]",
                        interfaceProfile.Uid, interfaceProfile.NetAddress, interfaceProfile.PortNumber, interfaceProfile.InterfaceUsagePurpose.ToString()));
            }

            // The full output, XML included, goes to the log.
            Logger.Info("GetStorageNodeProfileNetworkInterfaces return: Success (NetworkInterfacesDtoList = " + networkInterfacesDtoList + ")");
            return "Success";
        }


        [ManagementTask]
        public static string SetStorageNodeProfileNetworkInterfaceUsage(    [ManagementName("profileUid")]   string profileUid,
                                                                            [ManagementName("netAddress")]   string netAddress,
                                                                            [ManagementName("usage")]        string usage)
        {
            Logger.Info("SetStorageNodeProfileNetworkInterfaceUsage(profileUid = " + profileUid + ", netAddress = " + netAddress + ", usage = " + usage + ")");

            if (string.IsNullOrEmpty(profileUid))
                throw new ArgumentException("Id of StorageNodeProfile is not provided", "profileUid");

            if (string.IsNullOrEmpty(netAddress))
                throw new ArgumentException("Network Address of interface is not provided", "netAddress");

            if (string.IsNullOrEmpty(usage))
                throw new ArgumentException("Usage for interface is not provided", "usage");

            // Converts a pipe-separated usage list to comma-separated form, so A|B is sent as A,B;
            // a value without pipes is sent unchanged.
            usage = usage.Replace('|', ',');

            try
            {
                WMIProviderPlugin.Instance.ClusterService.SetStorageNodeProfileNetworkInterfaceUsage(profileUid, netAddress, usage);
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }

            Logger.Info("SetStorageNodeProfileNetworkInterfaceUsage return: Success ()");
            return "Success";
        }


        [ManagementTask]
        public static string AddProtocolEndpointToStorageNodeProfile( [ManagementName("profileUid")]           string profileUid,
                                                                        [ManagementName("protocolEndpointUid")]   string protocolEndpointUid)
        {
            Logger.Info("SetStorageNodeProfileAddProtocolEndpoint(profileUid = " + profileUid + ", protocolEndpointUid = " + protocolEndpointUid + ")");

            if (string.IsNullOrEmpty(profileUid))
                throw new ArgumentException("Id of StorageNodeProfile is not provided", "profileUid");

            if (string.IsNullOrEmpty(protocolEndpointUid))
                throw new ArgumentException("Protocol Endpoint Uid is not provided", "protocolEndpointUid");

            try
            {
                WMIProviderPlugin.Instance.ClusterService.AddProtocolEndpointToStorageNodeProfile(profileUid, protocolEndpointUid);
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }

            Logger.Info("SetStorageNodeProfileAddProtocolEndpoint return: Success ()");
            return "Success";
        }


        [ManagementTask]
        public static string RemoveProtocolEndpointFromStorageNodeProfile(   [ManagementName("profileUid")]           string profileUid,
                                                                            [ManagementName("protocolEndpointUid")]   string protocolEndpointUid)
        {
            Logger.Info("RemoveProtocolEndpointFromStorageNodeProfile(profileUid = " + profileUid + ", protocolEndpointUid = " + protocolEndpointUid + ")");

            if (string.IsNullOrEmpty(profileUid))
                throw new ArgumentException("Id of StorageNodeProfile is not provided", "profileUid");

            if (string.IsNullOrEmpty(protocolEndpointUid))
                throw new ArgumentException("Protocol Endpoint Uid is not provided", "protocolEndpointUid");

            try
            {
                WMIProviderPlugin.Instance.ClusterService.RemoveProtocolEndpointFromStorageNodeProfile(profileUid, protocolEndpointUid);
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }

            Logger.Info("RemoveProtocolEndpointFromStorageNodeProfile return: Success ()");
            return "Success";
        }


        [ManagementTask]
        public static string CreateCapabilityProfile(  [ManagementName("name")]                              string name,
                                                     [ManagementName("description")]                     string description,
                                                     [ManagementName("capabilityProfileUid")]            out string capabilityProfileUid)
        {
            Logger.Info("CreateCapabilityProfile(name = " + name + ", description = " + description + ")");

            capabilityProfileUid = string.Empty;

            // No argument is checked here; name and description, even null or empty, go straight
            // to the service.
            DtoCapabilityProfile result = null;
            try
            {
                result = WMIProviderPlugin.Instance.ClusterService.CreateCapabilityProfile(name, description);
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }

            if (result == null)
                return "Failed" ;

            capabilityProfileUid = result.Uid;
            Logger.Info("CreateCapabilityProfile return: Success (capabilityProfileUid = " + capabilityProfileUid + ")");
            return "Success";
        }


        [ManagementTask]
        public static string AddCapabilityToCapabilityProfile(
                                                               [ManagementName("profileUid")]              string profileUid,
                                                               [ManagementName("capabilityUid")]           string capabilityUid,
                                                               [ManagementName("capabilityConstraints")]	string[] capabilityConstraints)
        {
            Logger.Info("RemoveProtocolEndpointFromStorageNodeProfile(profileUid = " + profileUid + ")");

            if (string.IsNullOrEmpty(profileUid))
                throw new ArgumentException("Id of Capability Profile is not provided", "profileUid");

            if (string.IsNullOrEmpty(capabilityUid))
                throw new ArgumentException("Capability Uid is not provided", "capabilityUid");

            // Only a null or empty array is rejected; the entries themselves are not checked
            // before the split below.
            if (capabilityConstraints == null || capabilityConstraints.Length == 0)
                throw new ArgumentException("Capability Constraints is not provided", "capabilityConstraints");

            // Splits each entry once, at the first '=', ':' or space, into Name and Value. For
            // example iops=500 gives Name iops and Value 500, and a:b=c gives Name a and Value
            // b=c, because the count of two keeps the rest intact. An entry with no separator
            // yields one piece, so entry[1] throws IndexOutOfRangeException, which propagates.
            List<DtoParameter> capabilityConstraintsList
                    = capabilityConstraints
                    .Select<string, string[]>(entry => entry.Split(new[]{'=', ':', ' '}, 2))
                    .Select<string[], DtoParameter>(entry => new DtoParameter { Name = entry[0], Value = entry[1] })
                    .ToList();

            try
            {
                // The parsed pairs are sent in the order the entries were given.
                WMIProviderPlugin.Instance.ClusterService.AddCapabilityToCapabilityProfile(profileUid, capabilityUid, capabilityConstraintsList);
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }

            Logger.Info("AddCapabilityToCapabilityProfile return: Success ()");
            return "Success";
        }


        [ManagementTask]
        public static string RemoveCapabilityFromCapabilityProfile(  [ManagementName("profileUid")]               string profileUid,
                                                                    [ManagementName("capabilityUid")]            string capabilityUid)
        {
            Logger.Info("RemoveProtocolEndpointFromStorageNodeProfile(profileUid = " + profileUid + ")");

            if (string.IsNullOrEmpty(profileUid))
                throw new ArgumentException("Id of Capability Profile is not provided", "profileUid");

            if (string.IsNullOrEmpty(capabilityUid))
                throw new ArgumentException("Capability Uid is not provided", "capabilityUid");

            try
            {
                WMIProviderPlugin.Instance.ClusterService.RemoveCapabilityFromCapabilityProfile(profileUid, capabilityUid);
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }

            Logger.Info("RemoveCapabilityFromCapabilityProfile return: Success ()");
            return "Success";
        }


        [ManagementTask]
        public static string GetSupportedCapabilitiesMetadata(  [ManagementName("supportedCapabilitiesMetadata")]        out string supportedCapabilitiesMetadata)
        {
            Logger.Info("GetSupportedCapabilitiesMetadata()");
            
            supportedCapabilitiesMetadata = string.Empty;

            List<DtoCapabilityDescriptor> result = null;
            try
            {
                // Takes no caller input; the whole descriptor list is returned.
                result = WMIProviderPlugin.Instance.ClusterService.GetSupportedCapabilityDescriptors();
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }

            if (result == null)
                return "Failed";

            // Flattens the property descriptors of every capability and replaces each enum-typed
            // default with its member name as a string, leaving other defaults as they are. The
            // list is changed in place before serialization, so the XML holds the name as plain
            // text.
            foreach (DtoCapabilityPropertyDescriptor parameterDescriptor in result.SelectMany(capabilityDescriptor => capabilityDescriptor.PropertyDescriptors))
                parameterDescriptor.DefaultValue =  parameterDescriptor.DefaultValue.GetType().IsEnum ? parameterDescriptor.DefaultValue.ToString() : parameterDescriptor.DefaultValue;

            // There is no outputFormat choice here; the metadata is always returned as XML.
            supportedCapabilitiesMetadata = ObjectSerializer<List<DtoCapabilityDescriptor>>.ToXElement(result).ToString();
            Logger.Info("GetSupportedCapabilitiesMetadata return: Success (supportedCapabilitiesMetadata = " + supportedCapabilitiesMetadata + ")");

            return "Success";
        }


        [ManagementTask]
        public static string CreateDatastore(    [ManagementName("name")]                    string name,
                                                [ManagementName("sizeInMb")]                long sizeInMb,
                                                [ManagementName("storageNodeProfileUid")]    string storageNodeProfileUid,
                                                [ManagementName("capabilityProfileUid")]     string capabilityProfileUid,
                                                [ManagementName("description")]             string description,
                                                [ManagementName("datastoreUid")]            out string datastoreUid)
        {
            Logger.Info("CreateDatastore(name = " + name + ", sizeInMb = " + sizeInMb + ", storageNodeProfileUid = " + storageNodeProfileUid + ", capabilityProfileUid = " + capabilityProfileUid + ", description = " + description + ")" );

            datastoreUid = String.Empty;

            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("Name of the datastore is not provided", "name");

            // Only zero is rejected; a negative size passes this check and reaches the service.
            if (sizeInMb == 0)
                throw new ArgumentException("Size of the datastore can't be zero", "sizeInMb");

            if (string.IsNullOrEmpty(storageNodeProfileUid))
                throw new ArgumentException("Desired Storage Node Profile of the datastore is not provided", "storageNodeProfileUid");

            if (string.IsNullOrEmpty(capabilityProfileUid))
                throw new ArgumentException("Desired Capability Profile of the datastore is not provided", "capabilityProfileUid");

            DtoDatastore result = null;
            try
            {
                // Each single uid is wrapped in a one-element list; more storage node profiles can
                // be attached later through AddStorageNodeProfileToDatastore.
                result = WMIProviderPlugin.Instance.ClusterService.CreateDatastore(name, sizeInMb, new List<string> { storageNodeProfileUid }, new List<string> { capabilityProfileUid }, description);
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }

            if (result == null)
                return "Failed";

            datastoreUid = result.Uid;
            Logger.Info("CreateDatastore return: Success (datastoreUid = " + datastoreUid + ")");
            return "Success";
        }


        [ManagementTask]
        public static string AddStorageNodeProfileToDatastore(   [ManagementName("datastoreUid")]     string datastoreUid,
                                                                [ManagementName("profileUid")]       string profileUid)
        {
            Logger.Info("AddStorageNodeProfileToDatastore(datastoreUid = " + datastoreUid + ", profileUid = " + profileUid + ")");

            if (string.IsNullOrEmpty(datastoreUid))
                throw new ArgumentException("Id of the datastore is not provided", "datastoreUid");

            if (string.IsNullOrEmpty(profileUid))
                throw new ArgumentException("Id of the Storage Node Profile is not provided", "profileUid");

            try
            {
                WMIProviderPlugin.Instance.ClusterService.AddStorageNodeProfileToDatastore(datastoreUid, profileUid);
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }

            Logger.Info("AddStorageNodeProfileToDatastore return: Success ()");
            return "Success";
        }


        [ManagementTask]
        public static string CreateVirtualVolume(   [ManagementName("name")]                    string name,
                                                    [ManagementName("sizeInMb")]                long sizeInMb,
                                                    [ManagementName("type")]                    string type,
                                                    [ManagementName("datastoreUid")]             string datastoreUid,
                                                    [ManagementName("capabilityProfileUid")]     string capabilityProfileUid,
                                                    [ManagementName("volumeUid")]                out string volumeUid)
        {
            Logger.Info("CreateVirtualVolume(name = " + name + ", sizeInMb = " + sizeInMb + ", type = " + type + ", datastoreUid = " + datastoreUid + ", capabilityProfileUid = " + capabilityProfileUid + ")");

            volumeUid = String.Empty;

            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("Name of the volume is not provided", "name");

            // Same zero-only rule as CreateDatastore.
            if (sizeInMb == 0)
                throw new ArgumentException("Size of the volume can't be zero", "sizeInMb");

            if (string.IsNullOrEmpty(type))
                throw new ArgumentException("Desired type of the datastore is not provided", "type");

            if (string.IsNullOrEmpty(datastoreUid))
                throw new ArgumentException("Desired datastore (Uid) of the volume is not provided", "datastoreUid");

            if (string.IsNullOrEmpty(capabilityProfileUid))
                throw new ArgumentException("Desired Capability Profile of the volume is not provided", "capabilityProfileUid");

            DtoVirtualVolume result = null;
            try
            {
                // The type string is forwarded as given; its valid values are decided by the
                // service.
                result = WMIProviderPlugin.Instance.ClusterService.CreateVirtualVolume(name, sizeInMb, type, datastoreUid, capabilityProfileUid);
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }

            if (result == null)
                return "Failed";

            volumeUid = result.Uid;
            Logger.Info("CreateVirtualVolume return: Success (volumeUid = " + volumeUid + ")");
            return "Success";
        }


        [ManagementTask]
        public static string DeleteObject(    [ManagementName("objectUid")]        string objectUid,
                                            [ManagementName("objectType")]        string objectType)
        {
            Logger.Info("DeleteObject(objectUid = " + objectUid + ", objectType = " + objectType + ")");

            if (string.IsNullOrEmpty(objectUid))
                throw new ArgumentException("Uid is null or empty", "objectUid");

            if (string.IsNullOrEmpty(objectType))
                throw new ArgumentException("objectType is null or empty", "objectType");

            // The caller-supplied objectType is checked against the uid before anything is
            // deleted, so a mismatched pair ends in ArgumentException. The delete call itself
            // receives only the uid.
            if (!WMIProviderPlugin.Instance.IsValidObjectUidVsType(objectUid, objectType))
                throw new ArgumentException("Invalid object Uid for given type");

            try
            {
                WMIProviderPlugin.Instance.ClusterService.DeleteObject(objectUid);
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }

            Logger.Info("DeleteObject return: Success ()");
            return "Success";
        }


        [ManagementTask]
        public static string BindVirtualVolume(    [ManagementName("volumeUid")]                string volumeUid,
                                                out string protocolEndpointIqn,
                                                out string protocolEndpointType,
                                                out string protocolEndpointHostName,
                                                out string protocolEndpointEui64,
                                                out string lunId)
        {
            Logger.Info("BindVirtualVolume(volumeUid = " + volumeUid + ")");

            // All outputs start as null, so on the early return for a caught exception every out
            // value is null.
            protocolEndpointIqn = null;
            protocolEndpointType = null;
            protocolEndpointHostName = null;
            protocolEndpointEui64 = null;
            lunId = null;

            if (string.IsNullOrEmpty(volumeUid))
                throw new ArgumentException("Uid is null or empty", "volumeUid");

            List<DtoVirtualVolumeHandle> result;
            try
            {
                result = WMIProviderPlugin.Instance.ClusterService.BindVirtualVolume(volumeUid);
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }

            // Only the first handle is reported even if the service returns several; an empty list
            // makes First throw InvalidOperationException, which is not caught here.
            DtoVirtualVolumeHandle handle = result.First();

            protocolEndpointIqn = handle.ProtocolEndpoint.Iqn;
            // The endpoint type is reported as its enum member name.
            protocolEndpointType = handle.ProtocolEndpoint.ProtocolEndpointType.ToString();
            protocolEndpointHostName = handle.ProtocolEndpoint.HostName;
            protocolEndpointEui64 = handle.ProtocolEndpoint.Eui64Id;
            lunId = handle.LunId;

            Logger.Info("BindVirtualVolume return: Success (" + "protocolEndpointIqn = " + protocolEndpointIqn + ", "
                + "protocolEndpointType = " + protocolEndpointType + ", "
                + "protocolEndpointHostName = " + protocolEndpointHostName + ", "
                + "protocolEndpointEui64 = " + protocolEndpointEui64 + ", "
                + "lunId = " + lunId + ")");

            return "Success";
        }


        [ManagementTask]
        public static string UnbindVirtualVolume([ManagementName("volumeUid")]        string volumeUid)
        {
            Logger.Info("UnbindVirtualVolume(volumeUid = " + volumeUid + ")");

            if (string.IsNullOrEmpty(volumeUid))
                throw new ArgumentException("Uid is null or empty", "volumeUid");

            try
            {
              WMIProviderPlugin.Instance.ClusterService.UnbindVirtualVolume(volumeUid);
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }

            Logger.Info("UnbindVirtualVolume return: Success ()");
            return "Success";
        }
      

        [ManagementTask]
        public static string GetOutputFormats([ManagementName("outputFormats")] out string[] outputFormats)
        {
            Logger.Info("GetOutputFormat()");

            // Read from the enum at run time, so a member added to EOutputFormat shows up here and
            // is accepted by the parsing in the query methods. Only XML has its own branch, and
            // any other value gets the text form.
            Array values = typeof (EOutputFormat).GetEnumValues();

            // For the current enum this yields HumanReadable and XML, in declaration order.
            outputFormats = values.Cast<EOutputFormat>().Select(allowedValue => allowedValue.ToString()).ToArray();

            Logger.Info("GetVASAInfo return: Success (outputFormat = " + outputFormats.Aggregate("", (current, parameter) => current + string.Format("[{0}] ", parameter)) + ")");
            return "Success";
        }

        [ManagementTask(Name="GetObjectInfo")]
        public static string GetObjectInfo([ManagementName("objectUid")] string objectUid,
                                                [ManagementName("outputFormat")] string outputFormat, 
                                                out string type, out string name, out string description, out string rawData)
        {
            Logger.Info("GetObjectInfo(objectUid = " + objectUid + ")");

            string status = "Success";

            // Outputs start empty, and a caught exception or a null result returns them still
            // empty.
            type = "";
            name = "";
            description = "";
            rawData = "";

            List<DtoParameter> resultData = null;

            EOutputFormat outputFormatEnum = EOutputFormat.HumanReadable;
            // Parsed before the lookup with the same rules as in
            // GetStorageNodeProfileNetworkInterfaces, so an invalid format throws before any data
            // is fetched.
            if (!string.IsNullOrEmpty(outputFormat) && !Enum.TryParse(outputFormat, out outputFormatEnum))
                throw new ArgumentException("Invalid value of outputFormat. Call GetOutputFormats for the list of valid values.", "outputFormat");

            try
            {
                // Goes through the plugin rather than ClusterService, and objectUid is not checked
                // for null or empty here, so that case is left to the plugin.
                resultData = WMIProviderPlugin.Instance.GetObjectInfo(objectUid);
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }

            // The null-result text here is Failed: General error., not the bare Failed used by the
            // create methods.
            if (resultData == null)
                return "Failed: General error.";


            // Data retrieved
            type = resultData.FirstOrDefault(parameter => parameter.Name.Equals("type"))?.Value;
            // Keys are matched exactly and case-sensitively; when none matches, the
            // null-conditional makes the output null rather than the empty string it started as.
            name = resultData.FirstOrDefault(parameter => parameter.Name.Equals("name"))?.Value;
            description = resultData.FirstOrDefault(parameter => parameter.Name.Equals("description"))?.Value;

            if (outputFormatEnum == EOutputFormat.XML)
            {
                // The XML form serializes every parameter, including type, name and description
                // again.
                rawData = ObjectSerializer<List<DtoParameter>>.ToXElement(resultData).ToString();
            }
            else
            {
                // The text form lists every parameter as a bracketed pair with no separator; a
                // list holding type=disk and name=vol1 gives [Key = type, Value = 'disk'][Key =
                // name, Value = 'vol1'].
                rawData = resultData.Aggregate("", (current, parameter) => current + string.Format("[Key = {0}, Value = '{1}']", parameter.Name, parameter.Value));
            }

            // rawData is not logged, only the three extracted fields.
            Logger.Info("GetObjectInfo return: Success (" + "type = " + type + ", "
                                                               + "name = " + name + ", "
                                                               + "description = " + description + ")");
            return status;
        }


        [ManagementTask(Name = "GetVASAInfo")]
        public static string GetVASAInfo(out string VASAUrl,
                                        out string serverCertificateHash)
        {
            Logger.Info("GetVASAInfo()");

            string status = "Success";

            VASAUrl = null;
            serverCertificateHash = null;

            List<DtoParameter> resultData;
            try
            {
                // Takes no arguments; the service returns its VASA settings as name/value
                // parameters.
                resultData = WMIProviderPlugin.Instance.ClusterService.GetVasaInfo();
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }

            if (resultData == null)
                return "Failed: General error.";

            // Data retrieved

            VASAUrl = resultData.FirstOrDefault(parameter => parameter.Name.Equals("VasaUrl"))?.Value;
            // The URL and the hash are looked up by the exact names VasaUrl and CertificateHash,
            // and a missing entry leaves that output null.
            serverCertificateHash = resultData.FirstOrDefault(parameter => parameter.Name.Equals("CertificateHash"))?.Value;
            Logger.Info("GetVASAInfo return: Success (VASAUrl = " + VASAUrl + ", serverCertificateHash = " + serverCertificateHash + ")");
            return status;
        }

        [ManagementTask(Name = "ResetVASA")]
        public static string ResetVASA(string bindToInterfaceMAC)
        {
            Logger.Info("ResetVASA(bindToInterfaceMAC = " + bindToInterfaceMAC + ")");

            string status = "Success";

            try
            {
                // bindToInterfaceMAC is passed without any check, so null or empty reaches the
                // service.
                WMIProviderPlugin.Instance.ClusterService.ResetVasa(bindToInterfaceMAC);
            }
            catch (MiveRelClusterException e)
            {
                return DtoStatus.FormatStatusMessage(e.Status);
            }

            Logger.Info("ResetVASA return: Success ()");
            return status;
        }

        #endregion
        
    
    }
}
