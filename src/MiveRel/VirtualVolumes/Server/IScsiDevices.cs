using System;

namespace MiveRel.VirtualVolumes.Server
{
	/// <summary>
	/// A collection of SCSI devices; non-generic enumeration, so items come out as object and
	/// must be cast to IScsiDevice.
	/// </summary>
	public interface IScsiDevices : System.Collections.IEnumerable
	{
		int Count { get; }

		/// <summary>
		/// Gets the device by lun id.
		/// </summary>
		/// <param name="lunIdOutband">LUN Id </param>
		IScsiDevice GetDevice(Int32 lunIdOutband);
	}
}
