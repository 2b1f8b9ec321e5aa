/*
 * Identifies a device as a service GUID and a device name joined by a colon. The string
 * constructor splits that text apart and parses the GUID part through MiveRelServiceUid, which
 * applies the same repair and validation.
 */
using System;
using MiveRel.VirtualVolumes.Common.Exceptions;

namespace MiveRel.VirtualVolumes.Common.Uid
{
	class ScsiDeviceUid : ObjectUid
	{
		private const char DefUidDelimiter = ':';

		private readonly MiveRelServiceUid _serviceUid;
		private readonly string _deviceName;

		private ScsiDeviceUid()
		{
		}

		public ScsiDeviceUid(MiveRelServiceUid serviceUid, string deviceName)
		{
			if (serviceUid == null)
				throw new ArgumentNullException("serviceUid", VirtualVolumeExceptionConstants.MsgParameterIsMandatory);
			if (string.IsNullOrEmpty(deviceName))
				throw new ArgumentNullException("deviceName", VirtualVolumeExceptionConstants.MsgParameterIsMandatory);

			_serviceUid = serviceUid;
			_deviceName = deviceName;
		}

		public ScsiDeviceUid(string deviceUid)
		{
			if (string.IsNullOrEmpty(deviceUid))
				throw new ArgumentNullException("deviceUid");

			// The GUID part goes through MiveRelServiceUid, so a malformed GUID throws from there
			// instead of returning false.
			if (!SplitUid(deviceUid, out _serviceUid, out _deviceName))
				throw new ArgumentException("Uid has an invalid format", "deviceUid");
		}

		public override string ToString()
		{
			// This output is the form the string constructor accepts, provided the device name
			// holds no colon.
			return _serviceUid.ToString() + DefUidDelimiter + _deviceName;
		}

		public MiveRelServiceUid ServiceUid
		{
			get { return _serviceUid; }
		}

		public string DeviceName
		{
			get { return _deviceName; }
		}

		private static bool SplitUid(string deviceUid, out MiveRelServiceUid serviceUid, out string deviceName)
		{
			// Example: "guid:disk1" splits into two parts. With "guid:disk1:extra", only "disk1"
			// becomes the name and the rest is dropped. Text without a colon returns false.
			var parts = deviceUid.Split(DefUidDelimiter);
			if (parts.Length < 2)
			{
				serviceUid = null;
				deviceName = null;
				return false;
			}

			serviceUid = new MiveRelServiceUid(parts[0]);
			deviceName = parts[1];
			return true;
		}
	}
}
