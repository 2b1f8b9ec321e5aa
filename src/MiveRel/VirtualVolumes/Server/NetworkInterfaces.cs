using System.Collections.Generic;
using System.Linq;
using MiveRel.VirtualVolumes.Common.Exceptions;
using MiveRelXLib;
using MiveRel.DTO.Server;

namespace MiveRel.VirtualVolumes.Server
{
	/// <summary>
	/// Special collection to work with network interfaces
	/// </summary>
	internal class NetworkInterfaces : List<NetworkInterface>, INetworkInterfaces
	{
		#region Constructors

		/// <summary>
		/// Initializes the <see cref="NetworkInterfaces"/> class.
		/// </summary>
		/// <param name="numAllocatedInterfaces">The number allocated interfaces.</param>
		public NetworkInterfaces(int numAllocatedInterfaces)
			: base(numAllocatedInterfaces)
		{
		}

		/// <summary>
		/// Initializes the <see cref="NetworkInterfaces"/> class.
		/// </summary>
		/// <param name="copyNetworkInterfaces">The copy network interfaces.</param>
		public NetworkInterfaces(NetworkInterfaces copyNetworkInterfaces)
			: base(copyNetworkInterfaces)
		{
		}

		/// <summary>
		/// Initializes the <see cref="NetworkInterfaces"/> class.
		/// </summary>
		public NetworkInterfaces()
		{
		}

		#endregion

		#region INetworkInterfaces members

		/// <summary>
		/// Gets the data interfaces.
		/// </summary>
		/// <returns>Collection of data interfaces</returns>
		public INetworkInterfaces GetDataInterfaces()
		{
			// Every interface in the list counts as a data interface. The same instance is
			// returned, so later changes to this list show through.
			return this;
		}

		/// <summary>
		/// Gets the dto object.
		/// </summary>
		/// <returns>WCF object</returns>
		public List<DtoNetworkInterface> GetDtoObject()
		{
			// This produces one DTO per interface, in list order. An empty list gives an empty
			// list.
			return this.Select(x => x.GetDtoObject()).ToList();
		}

		#endregion
	}
}
