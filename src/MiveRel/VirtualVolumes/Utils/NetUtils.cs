using System;
using System.Net;

namespace MiveRel.VirtualVolumes.Utils
{
	/// <summary>
	/// Checks of network addresses and port numbers given as numbers or text.
	/// </summary>
	public static class NetUtils
	{
		public const int MinPortNumber = 1;
		public const int MaxPortNumber = 65535;

		/// <summary>
		/// Valid ports are 1 to 65535.
		/// </summary>
		public static bool IsPortNumberValid(int portNumber)
		{
			return portNumber >= MinPortNumber && portNumber <= MaxPortNumber;
		}

		/// <summary>
		/// The text must be a whole number in the valid port range.
		/// </summary>
		public static bool IsPortNumberValid(string portNumber)
		{
			int port;
			return Int32.TryParse(portNumber, out port) && IsPortNumberValid(port);
		}

		/// <summary>
		/// True when the text parses as an IPv4 or IPv6 address.
		/// </summary>
		public static bool IsIpAddressValid(string ipAddress)
		{
			IPAddress address;
			return !String.IsNullOrEmpty(ipAddress) && IPAddress.TryParse(ipAddress, out address);
		}
	}
}
