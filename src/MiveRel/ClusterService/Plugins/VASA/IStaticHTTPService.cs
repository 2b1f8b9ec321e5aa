/*
 * Declares a WCF web contract that answers plain HTTP GETs on fixed paths, each bound by its
 * UriTemplate to one method returning a Stream the implementation fills: service metadata, a
 * version document, and English message catalogs for faults, events, alarms and policies.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using System.IO;

namespace MiveRel.ClusterService.Plugins.VASA
{
    [ServiceContract()]
    public interface IStaticHTTPService
    {
        [OperationContract]
        [WebGet(UriTemplate = "/services/vasaService")]
        Stream MetaData();


        /// Version document 
        [OperationContract]
        [WebGet(UriTemplate = "/version.xml")]
        Stream vasa_version_xml();


        [OperationContract]
        [WebGet(UriTemplate = "/vasa")]
        Stream vasa();


        [OperationContract]
        [WebGet(UriTemplate = "/locale/en/fault.vmsg")]
        Stream faultMessageCatalog();


        [OperationContract]
        [WebGet(UriTemplate = "/locale/en/event.vmsg")]
        Stream eventMessageCatalog();


        [OperationContract]
        [WebGet(UriTemplate = "/locale/en/alarm.vmsg")]
        Stream alarmMessageCatalog();


        [OperationContract]
        [WebGet(UriTemplate = "/locale/en/policy.vmsg")]
        Stream policyMessageCatalog();
    }
}
