/*
 * Identifies a virtual volume by a device's Eui64Id text. The IScsiDevice constructor stores that
 * id without the empty check the string constructor applies, so IsValid is how callers can spot an
 * empty one.
 */
using System;
using MiveRel.VirtualVolumes.Common.Exceptions;
using MiveRel.VirtualVolumes.Server;

namespace MiveRel.VirtualVolumes.Common.Uid
{
	class VirtualVolumeUid : ObjectUid
	{
		private readonly string _uid;

		public VirtualVolumeUid(IScsiDevice device)
		{
			if (device == null)
				throw new ArgumentNullException("device", VirtualVolumeExceptionConstants.MsgParameterIsMandatory);

			_uid = device.Eui64Id;
		}

		public VirtualVolumeUid(string deviceEui64Id)
		{
			if (string.IsNullOrEmpty(deviceEui64Id))
				throw new ArgumentNullException("deviceEui64Id");

			_uid = deviceEui64Id;
		}

		public override string ToString()
		{
			return _uid;
		}
	}
}
