using System.Collections.Generic;
using MiveRel.DTO.Server;
using MiveRel.VirtualVolumes.Common.Uid;

namespace MiveRel.VirtualVolumes.Server
{
	/// <summary>
	/// Protocol endpoints of a storage node or a storage node profile, enumerable and indexable.
	/// </summary>
	public interface IProtocolEndpoints : IEnumerable<IProtocolEndpoint>
	{
		int Count { get; }

		IProtocolEndpoint this[int index] { get; }

		IProtocolEndpoint GetProtocolEndpoint(string iqnName);

		IProtocolEndpoint GetProtocolEndpoint(ObjectUid protocolEndpointUid);
	}
}
