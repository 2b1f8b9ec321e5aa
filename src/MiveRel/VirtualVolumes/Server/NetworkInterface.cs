using System;
using MiveRel.DTO.Server;
using MiveRel.VirtualVolumes.Common.Uid;
using MiveRel.VirtualVolumes.Utils;
using MiveRelXLib;

namespace MiveRel.VirtualVolumes.Server
{
	/// <summary>
	/// Network interface representation
	/// </summary>
	internal class NetworkInterface : INetworkInterface
	{
		private readonly NetworkInterfaceUid _uid;

		private readonly StorageNode _storageNode;

		/// <summary>
		/// MiveRelX original network interface object
		/// </summary>
		private readonly MiveRelXLib.INetworkInterface _iInterface;

		public NetworkInterface(MiveRelXLib.INetworkInterface iInterface, StorageNode storageNode)
		{
			// Validation runs first so that Int32.Parse below only sees a port that passed
			// IsPortNumberValid. Invalid data throws ArgumentException.
			if (!IsInterfaceValid(iInterface))
			{
				throw new ArgumentException("MiveRelX network interface object has invalid data");
			}
			// The Uid is fixed from IP and port at construction, while the properties below read
			// the wrapped interface on every access.
			_uid = new NetworkInterfaceUid(iInterface.IPAddress, Int32.Parse(iInterface.Port));
			_storageNode = storageNode;
			_iInterface = iInterface;
		}

		#region INetworkInterface members

		/// <summary>
		/// TCP/IP Address
		/// </summary>
		public string IPAddress
		{
			get {return _iInterface.IPAddress;}
		}

		/// <summary>
		/// Subnet Mask
		/// </summary>
		public string SubnetMask
		{
			get { return _iInterface.SubnetMask; }
		}

		/// <summary>
		/// Tcp/IP port
		/// </summary>
		public string Port
		{
			get { return _iInterface.Port; }
		}

		/// <summary>
		/// Network interface hardware address
		/// </summary>
		public string MACAddress
		{
			get { return _iInterface.MACAddress; }
		}
		/// <summary>
		/// Gets the dto object.
		/// </summary>
		/// <returns></returns>
		public DtoNetworkInterface GetDtoObject()
		{
			// The DTO is a snapshot of the current values.
			return
				new DtoNetworkInterface
				{
					IPAddress = this.IPAddress,
					SubnetMask = this.SubnetMask,
					Port = this.Port,
					MACAddress = this.MACAddress
				};
		}

		/// <summary>
		/// Unique network interface Uid.
		/// </summary>
		public ObjectUid Uid
		{
			get { return _uid; }
		}
		
		#endregion

		#region Private dependees

		/// <summary>
		/// Determines whether IP address is in valid format
		/// </summary>
		/// <param name="iInterface">interface to check</param>
		/// <returns>
		///   <c>true</c> if incoming interface is valid; otherwise, <c>false</c>.
		/// </returns>
		private static bool IsInterfaceValid(MiveRelXLib.INetworkInterface iInterface)
		{
			return NetUtils.IsPortNumberValid(iInterface.Port) &&
					NetUtils.IsIpAddressValid(iInterface.IPAddress);
		}
		
		#endregion
	}
}
