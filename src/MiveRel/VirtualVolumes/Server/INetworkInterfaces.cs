using System.Collections.Generic;
using MiveRel.DTO.Server;

namespace MiveRel.VirtualVolumes.Server
{
	/// <summary>
	/// Network interfaces of a storage node; items are INetworkInterface.
	/// </summary>
	public interface INetworkInterfaces : System.Collections.IEnumerable
	{
		int Count { get; }

		/// <summary>
		/// Gets the dto object.
		/// </summary>
		List<DtoNetworkInterface> GetDtoObject();
	}
}
