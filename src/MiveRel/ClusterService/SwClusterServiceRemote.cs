using System;
using System.ServiceModel;
using System.ServiceProcess;
using System.Security;
using MiveRel.ClusterService.Common;
using MiveRel.DTO;

namespace MiveRel.ClusterService
{
	class SwClusterServiceRemote : IDisposable
	{
		public readonly ISwClusterService Client;
		readonly ChannelFactory<ISwClusterService> m_channelFactory;

		bool m_disposed;

		public SwClusterServiceRemote( string _address )
		{
			var binding = new BasicHttpBinding();
			var endpointAddress = new EndpointAddress( "http://" + _address + ":8811/miverel/services/clusterService" );
			m_channelFactory = new ChannelFactory<ISwClusterService>( binding, endpointAddress );
			Client = m_channelFactory.CreateChannel();
		}

		#region Public methods

		public bool CreateCluster( SwClusterData _clusterData )
		{
			return true;
		}

		public void DeleteCluster()
		{
		}

		public bool AddNode( SwClusterNodeData _nodeData )
		{
			return true;
		}

		public void RemoveNode( string _guid )
		{ 
		}

		public void RegisterSession()
		{
		}

		public void UnregisterSession()
		{
		}

		#endregion


		#region IDisposable

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		protected virtual void Dispose( bool disposing )
		{
			// Repeated Dispose calls return here, so the channel and its factory are closed at most once.
			if( m_disposed )
				return;

			// Only an explicit Dispose closes the channel and its factory; the false path leaves
			// managed objects alone.
			if( disposing )
			{
				( (ICommunicationObject)Client ).Close();
				m_channelFactory.Close();
			}

			m_disposed = true;
		}

		#endregion
	}
}
