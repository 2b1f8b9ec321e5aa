using System;
using MiveRel.DTO.Server;
using MiveRel.VirtualVolumes.Common.Uid;
using MiveRelXLib;

namespace MiveRel.VirtualVolumes.Server
{
	/// <summary>
	/// MiveRelX device representation
	/// </summary>
	internal class ScsiDevice : IScsiDevice
	{
		#region SCSI device parameters enumerations

		/// <summary>
		/// SCSI bus types
		/// </summary>
		public enum EScsiBusType
		{
			/// <summary>
			/// Zero is the default for an unset value.
			/// </summary>
			Unknown = 0,
			/// <summary>
			/// SCSI bus
			/// </summary>
			Scsi = 1,

			/// <summary>
			/// Ata bus
			/// </summary>
			Ata = 2,

			/// <summary>
			/// SSA bus
			/// </summary>
			Ssa = 3,

			/// <summary>
			/// Fiber bus
			/// </summary>
			Fiber = 4,

			/// <summary>
			/// Raid bus
			/// </summary>
			RAID = 5,

			/// <summary>
			/// iSCSI bus
			/// </summary>
			iScsi = 6,

			/// <summary>
			/// Sas bus
			/// </summary>
			Sas = 7,

			/// <summary>
			/// SATA bus
			/// </summary>
			Sata = 8
		};

		/// <summary>
		/// SCSI device types
		/// </summary>
		public enum EScsiDeviceType
		{
			/// <summary>
			/// Zero is the default; ParseDeviceType also returns it for unrecognised strings.
			/// </summary>
			Undefined = 0,
			/// <summary>
			/// Raw image file
			/// </summary>
			ImageFile = 1,

			/// <summary>
			/// MiveRel Log-structured file system
			/// </summary>
			Lsfs = 2,

			/// <summary>
			/// High availability image
			/// </summary>
			Ha = 3,
		};

		#endregion

		#region SCSI device types string

		/// <summary>
		/// These are the device type strings reported by the server, compared ignoring case.
		/// </summary>
		private const string ScsiDeviceTypeImageFile = "Image file";
		private const string ScsiDeviceTypeLsfs = "LSFS Disk";
		private const string ScsiDeviceTypeHa = "HA Image";

		#endregion

		/// <summary>
		/// Default LUN number 
		/// </summary>
		private const int DefaultDeviceLuNumber = 0;

		#region Private members

		private readonly ScsiDeviceUid _uid;

		private readonly StorageNode _storageNode;

		private readonly string _miveRelDeviceHash;

		private TargetUid _targetUid;

		#endregion

		#region Constructor and Destructor

		/// <summary>
		/// Only the hash is kept. Every property looks the device up again through the storage
		/// node.
		/// </summary>
		public ScsiDevice(MiveRelXLib.IDevice iDevice, string deviceHash, StorageNode storageNode)
		{
			_storageNode = storageNode;
			_miveRelDeviceHash = deviceHash;
			// The `as` cast yields null when the node Uid is not a MiveRelServiceUid.
			_uid = new ScsiDeviceUid(storageNode.Uid as MiveRelServiceUid, iDevice.Name);
			// Binding is resolved here and in Refresh only, not on each ProtocolEndpoint read.
			UpdateDeviceBindstate();
		}

		#endregion

		#region Virtual Volume specific

		public virtual object ReplicaType
		{
			get; set;
		}

		#endregion

		#region IScsiDevice Members

		/// <summary>
		/// Device type
		/// </summary>
		public virtual EScsiDeviceType DeviceType
		{
			get
			{
				return ParseDeviceType(_storageNode.GetMiveRelXDevice(_miveRelDeviceHash).DeviceType);
			}
		}

		public virtual EScsiDeviceState DeviceState
		{
			get
			{
				// This always reports DeviceReady.
				return EScsiDeviceState.DeviceReady;
			}
		}

		/// <summary>
		/// Device name
		/// </summary>
		public virtual string DeviceName
		{
			get { return MiveRelXDevice.Name; }
		}

		/// <summary>
		/// Gets the storage node to which the device attached.
		/// </summary>
		public virtual IStorageNode StorageNode
		{
			get { return _storageNode; }
		}

		/// <summary>
		/// Gets the protocol endpoint name.
		/// </summary>
		public virtual IProtocolEndpoint ProtocolEndpoint
		{
			get
			{
				if (_targetUid == null)
				{
					return null;
				}
				return _storageNode.GetProtocolEndpoint(_targetUid);
			}
		}

		/// <summary>
		/// Device LunId
		/// </summary>
		public virtual string LunId
		{
			get { return MiveRelXDevice.GetPropertyValue("LunId"); }
		}

		/// <summary>
		/// Device Eui64Id
		/// </summary>
		public virtual string Eui64Id
		{
			get { return MiveRelXDevice.GetPropertyValue("Eui64Id"); }
		}

		/// <summary>
		/// Device Lun numbers on the target
		/// </summary>
		public virtual int DeviceLun
		{
			get
			{
				// A null or empty LUN counts as 0. Non-numeric text throws FormatException.
				return Int32.Parse(String.IsNullOrEmpty(MiveRelXDevice.DeviceLUN)? "0" : MiveRelXDevice.DeviceLUN);
			}
		}

		/// <summary>
		/// Device ID
		/// </summary>
		public virtual string DeviceId
		{
			get { return MiveRelXDevice.DeviceId; }
		}

		/// <summary>
		/// Outband lun on the target
		/// </summary>
		public virtual int LunIdOutband
		{
			get
			{
				// Only a null property falls back to 0. An empty string reaches Int32.Parse, which
				// throws FormatException.
				return Int32.Parse(MiveRelXDevice.GetPropertyValue("LunIdOutband")?? "0");
			}
		}

		public virtual String TargetName
		{
			get { return MiveRelXDevice.TargetName; }
		}

		/// <summary>
		/// Unique device universal Uid.
		/// </summary>
		public ObjectUid Uid
		{
			get { return _uid; }
		}

		#endregion

		#region internal calls

		/// <summary>
		/// Refreshes the device.
		/// </summary>
		public virtual void Refresh()
		{
			// The server object is refreshed before the binding is recomputed, so the
			// recomputation reads the fresh TargetName.
			var xDevice = MiveRelXDevice;
			if (xDevice != null)
			{
				_storageNode.RefreshMiveRelXObject(xDevice);
			}
			UpdateDeviceBindstate();
		}

		#endregion

		#region Non-public

		/// <summary>
		/// MiveRel X device object
		/// </summary>
		private IDevice MiveRelXDevice
		{
			get
			{
				return _storageNode.GetMiveRelXDevice(_miveRelDeviceHash);
			}
		}

		private void UpdateDeviceBindstate(IProtocolEndpoint target = null)
		{
			if (target == null)
			{
				String targetName = MiveRelXDevice.TargetName;
				// The literal "empty" means unbound, the same as a null or empty name.
				if (String.IsNullOrEmpty(targetName) || targetName.Equals("empty"))
				{
					SetDeviceNonBinded();
					return;
				}
				// A target name the storage node does not know also leaves the device unbound.
				target = _storageNode.GetProtocolEndpoint(targetName);
				if (target == null)
				{
					SetDeviceNonBinded();
					return;
				}
			}

			// If the endpoint Uid is not a TargetUid, the cast gives null, which reads as unbound.
			_targetUid = target.Uid as TargetUid;
		}

		private void SetDeviceNonBinded()
		{
			_targetUid = null;
		}

		public static EScsiDeviceType ParseDeviceType(string type)
		{
			// Comparison ignores case and unknown strings give Undefined. A null type throws
			// NullReferenceException.
			if (type.Equals(ScsiDeviceTypeImageFile, StringComparison.OrdinalIgnoreCase))
			{
				return EScsiDeviceType.ImageFile;
			}
			if (type.Equals(ScsiDeviceTypeLsfs, StringComparison.OrdinalIgnoreCase))
			{
				return EScsiDeviceType.Lsfs;
			}
			if (type.Equals(ScsiDeviceTypeHa, StringComparison.OrdinalIgnoreCase))
			{
				return EScsiDeviceType.Ha;
			}
			return EScsiDeviceType.Undefined;
		}

		/// <summary>
		/// Gets the dto reference object
		/// </summary>
		/// <returns></returns>
		public string GetDtoRefObject()
		{
			return _uid.ToString();
		}
		#endregion
	}
}
