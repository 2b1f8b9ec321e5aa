using System;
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
    /// that a stop waiting for the running request can go on. A FaultException an operation throws
    /// reaches the client as the fault it describes (code, reason and detail): Mono turns one
    /// that no [FaultContract] declares into an internal service fault.
    /// </summary>
    public class WCFFilter : IServiceBehavior, IDispatchMessageInspector, IErrorHandler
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

                channelDispatcher.ErrorHandlers.Add(this);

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

        public bool HandleError(Exception error)
        {
            return false;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            var faultException = error as FaultException;
            if (faultException != null)
            {
                fault = Message.CreateMessage(version, faultException.CreateMessageFault(), faultException.Action);
            }
        }
    }
}
