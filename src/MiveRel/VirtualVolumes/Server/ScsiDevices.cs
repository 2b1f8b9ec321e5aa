using System;
using System.Collections.Generic;
using System.Linq;
using MiveRel.VirtualVolumes.Common.Uid;

namespace MiveRel.VirtualVolumes.Server
{
	/// <summary>
	/// A collection of SCSI devices
	/// </summary>
	internal class ScsiDevices : List<ScsiDevice>, IScsiDevices
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ScsiDevices(List<ScsiDevice> devices) : base(devices){}

		public ScsiDevices(int capacity)
			: base(capacity)
		{
		}

		public ScsiDevices()
		{
		}

		/// <summary>
		/// Gets the DTO object.
		/// </summary>
		/// <returns></returns>
		public List <String> GetDtoRefObjects()
		{
			var dtoObjects = new List<String>(this.Count);
			dtoObjects.AddRange(ConvertAll(device => device.GetDtoRefObject()));
			return dtoObjects;
		}

		/// <summary>
		/// Gets the device by id.
		/// </summary>
		/// <param name="deviceId">device id</param>
		/// <returns></returns>
		public ScsiDevice GetDeviceById(String deviceId)
		{
			// This returns the first match, or null. Equals is ordinal and case-sensitive.
			return Find(device => device.DeviceId.Equals(deviceId));
		}

		/// <summary>
		/// Gets the device by lun id.
		/// </summary>
		/// <param name="lunIdOutband">LUN Id </param>
		/// <returns></returns>
		public IScsiDevice GetDevice(Int32 lunIdOutband)
		{
			// Devices without a LunIdOutband property parse as 0, so searching for 0 can match
			// them.
			return Find(device => device.LunIdOutband == lunIdOutband);
		}
	}
}
