/*
 * Identifies a capability by its name, which is itself the uid text, so equality through ObjectUid
 * ignores case.
 */
using System;
using MiveRel.VirtualVolumes.Common.Exceptions;

namespace MiveRel.VirtualVolumes.Common.Uid
{
	class CapabilityUid : ObjectUid
	{
		private readonly string _capabilityName;

		public CapabilityUid(string capabilityName)
		{
			if (string.IsNullOrEmpty(capabilityName))
				throw new ArgumentNullException("capabilityName", VirtualVolumeExceptionConstants.MsgParameterIsMandatory);

			_capabilityName = capabilityName;
		}

		public override string ToString()
		{
			return _capabilityName;
		}
	}
}
