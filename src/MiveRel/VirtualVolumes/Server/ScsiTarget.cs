using System;
using System.Linq;
using MiveRel.DTO.Server;
using MiveRel.VirtualVolumes.Common.Exceptions;
using MiveRel.VirtualVolumes.Common.Uid;
using MiveRelXLib;

namespace MiveRel.VirtualVolumes.Server
{
	/// <summary>
	/// SCSI target representation
	/// </summary>
	internal class ScsiTarget : IProtocolEndpoint
	{
		#region Private members

		protected readonly TargetUid _uid;

		protected readonly StorageNode _storageNode;

		/// <summary>
		/// Hash value to access the target object in the SWServer through X objects.
		/// </summary>
		protected readonly String _xTargetHash;

		#endregion

		#region Constructor and Destructor

		/// <summary>
		/// Constructor 
		/// </summary>
		/// <param name="iTarget">Target instance in MiveRel Service</param>
		public ScsiTarget(ITarget iTarget, String xTargetHash, StorageNode storageNode)
		{
			// not defined exception because driver should not pass invalid devices to the provider
			_storageNode = storageNode;
			_xTargetHash = xTargetHash;
			// The Uid is fixed from the name at construction, while Iqn reads the current name on
			// each access.
			_uid = new TargetUid(iTarget.Name);
		}

		#endregion

		#region IProtocolEndpoint Members

		/// <summary>
		/// Protocol endpoint type
		/// </summary>
		public virtual EProtocolEndpointType ProtocolEndpointType
		{
			get { return EProtocolEndpointType.IScsi; }
		}

		/// <summary>
		/// Protocol endpoint EUI64 identifier
		/// </summary>
		public virtual String Eui64Id
		{
			get {return String.Empty;}
		}

		/// <summary>
		/// Target host name
		/// </summary>
		public virtual String HostName
		{
			get { return _storageNode.Service.HostName; }
		}

		/// <summary>
		/// Target TCP/IP interfaces
		/// </summary>
		public virtual INetworkInterfaces NetworkInterfaces 
		{
			// Every target on a node reports that node's full data interface list.
			get { return _storageNode.GetDataInterfaces(); }
		}

		/// <summary>
		/// Protocol endpoint IQN name
		/// </summary>
		public virtual String Iqn
		{
			get { return MiveRelXTarget.Name; }
		}

		/// <summary>
		/// Gets the storage node index on which the target resides
		/// </summary>
		public virtual IStorageNode StorageNode
		{
			get { return _storageNode; }
		}

		/// <summary>
		/// Target ID
		/// </summary>
		public virtual String TargetId
		{
			get { return String.Empty; }
		}

		/// <summary>
		/// Gets devices connected to this target
		/// </summary>
		public virtual IScsiDevices Devices
		{
			get { return _storageNode.GetDevices(this); }
		}

		/// <summary>
		/// Target type
		/// </summary>
		public virtual EScsiTargetType TargetType
		{
			get
			{
				return ParseTargetType(MiveRelXTarget.type);
			}
		}

		#region internal calls

		/// <summary>
		/// Refreshes the protocol endpoint.
		/// </summary>
		public virtual void Refresh()
		{
			var xTarget = MiveRelXTarget;
			// The refresh is skipped when the node returns no object for this hash.
			if (xTarget != null)
			{
				_storageNode.RefreshMiveRelXObject(xTarget);
			}
		}

		/// <summary>
		/// Binds device to this target using implicit mode
		/// </summary>
		/// <param name="device">device to bind</param>
		public virtual void Bind(IScsiDevice device)
		{
			// Attaching is left to the storage node, which receives the live server target.
			_storageNode.AttachDevice(device, MiveRelXTarget);
		}

		/// <summary>
		/// Unbinds device from this target using implicit mode
		/// </summary>
		/// <param name="device">device to unbind</param>
		public virtual void Unbind(IScsiDevice device)
		{
			MiveRelControllerManager.Instance.GetController();
			IMiveRelServer xServer = _storageNode.Server;

			// The server is connected before the detach, and the cache refresh runs while the
			// connection is still open; it is closed even when either fails.
			xServer.Connect();
			try
			{
				MiveRelXTarget.DetachDevice(device.DeviceName);
				_storageNode.RefreshMiveRelXObject(MiveRelXTarget);
			}
			finally
			{
				xServer.Disconnect();
			}
		}

		public Int32 GetLunIdOfDevice(IScsiDevice device)
		{
			throw new NotImplementedException();
		}

		public INetworkInterfaces GetNetworkInterfaces()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Gets the dto object.
		/// </summary>
		/// <returns></returns>
		public virtual DtoProtocolEndpoint GetDtoObject()
		{
			return
				new DtoProtocolEndpoint
					{
						ProtocolEndpointType = ProtocolEndpointType,
						HostName = HostName,
						Iqn = Iqn,
						NetworkInterfaces = NetworkInterfaces.GetDtoObject(),
						Eui64Id = Eui64Id,
						StorageNodeUid = StorageNode.Uid.ToString()
					};
		}

		#endregion

		#region IVVBaseObject Members

		/// <summary>
		/// Unique object uid.
		/// </summary>
		public virtual MiveRel.VirtualVolumes.Common.Uid.ObjectUid Uid
		{
			get { return _uid; }
		}

		#endregion
		#endregion

		#region Non-public

		/// <summary>
		/// Only "vmware", in any case, maps to VmWare; every other value maps to Simple. A null
		/// type throws NullReferenceException.
		/// </summary>
		private const String ScsiTargetTypeVmWare = "vmware";
	
		/// <summary>
		/// Gets the MiveRel X target object.
		/// </summary>
		/// <value>
		/// The MiveRel X object.
		/// </value>
		protected ITarget MiveRelXTarget
		{
			get { return _storageNode.GetMiveRelXTarget(_xTargetHash); }
		}

		public static EScsiTargetType ParseTargetType(string type)
		{
			if (type.Equals(ScsiTargetTypeVmWare, StringComparison.OrdinalIgnoreCase))
			{
				return EScsiTargetType.VmWare;
			}
			return EScsiTargetType.Simple;
		}

		#endregion
	}
}
