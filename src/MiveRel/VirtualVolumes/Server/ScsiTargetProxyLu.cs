using System;
using MiveRel.DTO.Server;
using MiveRel.VirtualVolumes.Common.Exceptions;
using MiveRelXLib;

namespace MiveRel.VirtualVolumes.Server
{
	/// <summary>
	/// VMWare ProxyLu target
	/// </summary>
	internal class ScsiTargetProxyLu : ScsiTarget
	{
		#region Constructor

		/// <summary>
		/// Constructor 
		/// </summary>
		/// <param name="iTarget">Target in MiveRel Service</param>
		public ScsiTargetProxyLu(ITarget iTarget, String xTargetHash, StorageNode storageNode)
			: base(iTarget, xTargetHash, storageNode)
		{
		}

		#endregion

		#region IProtocolEndpoint

		/// <summary>
		/// Proxy LU EUI64 identifier
		/// </summary>
		public override String Eui64Id
		{
			get
			{
				// The identifier comes from the target's "PE_Eui64Id" property, where the base
				// class returns an empty string.
				return MiveRelXTarget.GetPropertyValue("PE_Eui64Id");
			}
		}

		/// <summary>
		/// Protocol endpoint type
		/// </summary>
		public override EProtocolEndpointType ProtocolEndpointType
		{
			get { return EProtocolEndpointType.ProxyLu; }
		}

		#endregion

		#region IScsiTarget members

		public override void Bind(IScsiDevice device)
		{
			base.Bind(device);
			// automatically implicit binding in MiveRel X will be done
		}

		public override void Unbind(IScsiDevice device)
		{
			// Unbinding behaves exactly as in the base class.
			base.Unbind(device);
		}

		#endregion
	}
}
