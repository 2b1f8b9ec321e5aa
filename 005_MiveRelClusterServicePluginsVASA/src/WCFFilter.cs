using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace MiveRel.ClusterService.Plugins.VASA
{
    /// <summary>
    /// Service behaviour of the VASA SOAP host that watches every request: while
    /// Configuration.BlockIncomingConnections is set, incoming requests are refused with a fault,
    /// and after each reply Configuration.allowServiceStopEvent, when one is set, is signalled so
    /// that a stop waiting for the running request can go on.
    /// </summary>
    public class WCFFilter : IServiceBehavior, IDispatchMessageInspector
    {
        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcherBase channelDispatcherBase in serviceHostBase.ChannelDispatchers)
            {
                var channelDispatcher = channelDispatcherBase as ChannelDispatcher;
                if (channelDispatcher == null)
                {
                    continue;
                }

                foreach (EndpointDispatcher endpointDispatcher in channelDispatcher.Endpoints)
                {
                    endpointDispatcher.DispatchRuntime.MessageInspectors.Add(this);
                }
            }
        }

        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            lock (Configuration.BlockIncomingConnectionsLock)
            {
                if (Configuration.BlockIncomingConnections)
                {
                    throw new FaultException("VASA Provider does not accept connections now.");
                }
            }

            return null;
        }

        public void BeforeSendReply(ref Message reply, object correlationState)
        {
            var stopEvent = Configuration.allowServiceStopEvent;
            if (stopEvent != null)
            {
                stopEvent.Set();
            }
        }
    }
}
