/*
 * Describes how to reach a storage node: its IP address, host name, control port (default 3261)
 * and iSCSI port (default 3260), all fixed at construction. Each constructor fills in what its
 * input lacks. From an address it looks up the host name, from a host name it resolves an address,
 * and from a DTO it takes both directly.
 */
using System;
using System.Net;

using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Utils;

namespace MiveRel.VirtualVolumes.Common
{
	public sealed class StorageService
	{
		#region Constants

		public const int DefaultCtrlPortNumber = 3261;
		public const int DefaultIscsiPortNumber = 3260;

		#endregion

		#region Public fields

		public readonly IPAddress IpAddress;
		public readonly string HostName;
		public readonly int CtrlPortNumber;
		public readonly int IscsiPortNumber;

		#endregion

		#region Constructors

		private StorageService()
		{
		}

		/// <summary>
		/// Ports are checked before any DNS work, so a bad port fails at once with
		/// ArgumentOutOfRangeException naming the argument.
		/// </summary>
		public StorageService(IPAddress hostIp, int ctrlportNumber = DefaultCtrlPortNumber, int iScsiPortNumber = DefaultIscsiPortNumber)
		{
						if (!NetUtils.IsPortNumberValid(ctrlportNumber))
				throw new ArgumentOutOfRangeException("ctrlportNumber");
			if (!NetUtils.IsPortNumberValid(iScsiPortNumber))
				throw new ArgumentOutOfRangeException("iScsiPortNumber");
			// Any failed reverse lookup is swallowed, leaving HostName null while the address and
			// ports are still set.
			try
			{
                IPHostEntry hostInfo = Dns.GetHostEntry(hostIp);
                HostName = hostInfo.HostName;
            }
			catch (System.Net.Sockets.SocketException)
			{
			}
			catch (Exception)
			{
			}

            CtrlPortNumber = ctrlportNumber;
			IscsiPortNumber = iScsiPortNumber;
			IpAddress = hostIp;
		}

		public StorageService(string hostName, int ctrlPortNumber = DefaultCtrlPortNumber, int iScsiPortNumber = DefaultIscsiPortNumber)
		{
            if (string.IsNullOrEmpty(hostName))
				throw new ArgumentNullException("hostName");
			if (!NetUtils.IsPortNumberValid(ctrlPortNumber))
				throw new ArgumentOutOfRangeException("ctrlPortNumber");
			if (!NetUtils.IsPortNumberValid(iScsiPortNumber))
				throw new ArgumentOutOfRangeException("iScsiPortNumber");

            try
			{
				var addr = Dns.GetHostAddresses(hostName);
				// When no addresses come back, IpAddress stays null; lookup exceptions are
				// rethrown to the caller.
				if (addr.Length > 0)
				{
					IpAddress = addr[0];
				}
			}
			catch (Exception e)
			{
				throw;
			}

			HostName = hostName;
			CtrlPortNumber = ctrlPortNumber;
			IscsiPortNumber = iScsiPortNumber;
        }

		public StorageService (DtoStorageNode dtoStorageNode)
        {
            // IPAddress.Parse throws FormatException for text that is not an address. The control
            // port comes from the DTO's PortNumber, and the iSCSI port is always the default 3260.
            IpAddress = IPAddress.Parse(dtoStorageNode.IpAddress);
            HostName = dtoStorageNode.HostName;
			CtrlPortNumber = dtoStorageNode.PortNumber;
			IscsiPortNumber = DefaultIscsiPortNumber; 
        }

        #endregion
    }
}
