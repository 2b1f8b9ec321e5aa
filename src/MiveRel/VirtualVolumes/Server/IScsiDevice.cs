using System;

namespace MiveRel.VirtualVolumes.Server
{
	/// <summary>
	/// SCSI device of a storage node
	/// </summary>
	public interface IScsiDevice : IVVBaseObject
	{
		/// <summary>
		/// Device name
		/// </summary>
		string DeviceName { get; }

		/// <summary>
		/// Gets the storage node to which the device attached.
		/// </summary>
		IStorageNode StorageNode { get; }

		/// <summary>
		/// Device Eui64Id
		/// </summary>
		string Eui64Id { get; }

		/// <summary>
		/// Outband lun on the target
		/// </summary>
		int LunIdOutband { get; }

		/// <summary>
		/// Refreshes the device.
		/// </summary>
		void Refresh();
	}
}
