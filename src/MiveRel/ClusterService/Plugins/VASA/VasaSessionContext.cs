/*
 * Pairs a session issued by the session manager with the IP address of the client that opened it.
 */
using System.Net;
using MiveRel.Utils.SessionManager;

namespace MiveRel.ClusterService.Plugins.VASA
{
    public class VasaSessionContext
    {
        public Session Session
        {
            get;
            set;
        }

        /// <summary>
        /// Client machine IP
        /// </summary>
        public IPAddress ClientAddress
        {
            get;
            set;
        }
    }
}
