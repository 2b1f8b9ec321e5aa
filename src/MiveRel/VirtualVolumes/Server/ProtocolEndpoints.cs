/*
 * Holds a node's protocol endpoints as a list and answers lookups over it: by IQN or Uid it
 * returns the first match or null, and by endpoint type it copies the matches into a new
 * collection. GetDtoRefObjects turns the endpoints into their Uid strings for DTO references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiveRel.DTO.Server;
using MiveRel.VirtualVolumes.Common.Uid;

namespace MiveRel.VirtualVolumes.Server
{
	internal class ProtocolEndpoints : List<IProtocolEndpoint>, IProtocolEndpoints
	{
		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public ProtocolEndpoints(ProtocolEndpoints copyProtocolEndpoints)
			: base(copyProtocolEndpoints)
		{
		}

		public ProtocolEndpoints(List<IProtocolEndpoint> copyProtocolEndpoints) : base (copyProtocolEndpoints)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="numAllocatedEndpoints"></param>
		public ProtocolEndpoints(int numAllocatedEndpoints)
			: base(numAllocatedEndpoints)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public ProtocolEndpoints()
		{
		}

		#endregion

		#region Internally calls

		/// <summary>
		/// Produces one Uid string per endpoint, in list order; an empty collection yields an empty
		/// list.
		/// </summary>
		internal List<string> GetDtoRefObjects()
		{
			var dtoObjects = new List<string>(this.Count);
			dtoObjects.AddRange(from protocol in this select protocol.Uid.ToString());
			return dtoObjects;
		}

		public List<DtoScsiTarget> GetDtoObject()
		{
			throw new NotImplementedException();
		}

		#endregion

		public new void AddRange(IEnumerable<IProtocolEndpoint> collection)
		{
			base.AddRange(collection);
		}

		public IProtocolEndpoint GetProtocolEndpoint(string iqnName)
		{
			// String equality here is ordinal and case-sensitive, so IQNs that differ only in case
			// do not match.
			return this.FirstOrDefault(protocol => protocol.Iqn.Equals(iqnName));
		}

		public IProtocolEndpoint GetProtocolEndpoint(ObjectUid protocolEndpointUid)
		{
			return this.FirstOrDefault(protocol => protocol.Uid.Equals(protocolEndpointUid));
		}

		public IProtocolEndpoints GetProtocolEndpoints(EProtocolEndpointType protocolEndpointType)
		{
			// FindAll keeps list order; with no match the result is an empty collection, not null.
			return
				new ProtocolEndpoints(
					FindAll(protocol => protocol.ProtocolEndpointType == protocolEndpointType));
		}
	}
}
