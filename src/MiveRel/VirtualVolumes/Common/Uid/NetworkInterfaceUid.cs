/*
 * Identifies a network interface as an IP endpoint written as the address, a colon, then the port.
 * ParseUid reads that text back, so ToString output round-trips through the string constructor.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace MiveRel.VirtualVolumes.Common.Uid
{
	class NetworkInterfaceUid : ObjectUid
	{
		private const char UidDelimiter = ':';

		private readonly IPEndPoint _ipInterface;

		private NetworkInterfaceUid()
		{
		}

		public NetworkInterfaceUid(string ipAddress, int portNumber)
		{
			// IPAddress.Parse throws FormatException when the address text is malformed.
			_ipInterface = new IPEndPoint(IPAddress.Parse(ipAddress), portNumber);
		}

		public NetworkInterfaceUid(IPAddress ipAddress, int portNumber)
		{
			_ipInterface = new IPEndPoint(ipAddress, portNumber);
		}

		public NetworkInterfaceUid(string netInterfaceUid)
		{
			_ipInterface = ParseUid(netInterfaceUid);
		}

		public override string ToString()
		{
			var builder = new StringBuilder(_ipInterface.Address.ToString());
			builder.Append(UidDelimiter);
			builder.Append(_ipInterface.Port);
			return builder.ToString();
		}

		private static IPEndPoint ParseUid(string netInterfaceUid)
		{
			if (string.IsNullOrEmpty(netInterfaceUid))
				throw new ArgumentNullException("netInterfaceUid");

			// The port follows the last delimiter, as an IPv6 address holds delimiters of its own.
			var portIndex = netInterfaceUid.LastIndexOf(UidDelimiter);
			if (portIndex < 0)
				throw new InvalidDataException("Network interface uid has invalid format");

			// Example: text ending in ":3260" yields port 3260. A non-numeric port throws
			// FormatException, and a port outside 0–65535 makes IPEndPoint throw
			// ArgumentOutOfRangeException.
			return new IPEndPoint(IPAddress.Parse(netInterfaceUid.Substring(0, portIndex)), int.Parse(netInterfaceUid.Substring(portIndex + 1)));
		}
	}
}
