using System;
using MiveRel.DTO.Server;

namespace MiveRel.VirtualVolumes.Server
{
	/// <summary>
	/// Protocol endpoint (SCSI target) of a storage node
	/// </summary>
	public interface IProtocolEndpoint : IVVBaseObject
	{
		/// <summary>
		/// Protocol endpoint type
		/// </summary>
		EProtocolEndpointType ProtocolEndpointType { get; }

		/// <summary>
		/// Protocol endpoint IQN name
		/// </summary>
		String Iqn { get; }

		/// <summary>
		/// Gets devices connected to this target
		/// </summary>
		IScsiDevices Devices { get; }

		/// <summary>
		/// Target type
		/// </summary>
		EScsiTargetType TargetType { get; }

		/// <summary>
		/// Binds device to this target
		/// </summary>
		void Bind(IScsiDevice device);

		/// <summary>
		/// Unbinds device from this target
		/// </summary>
		void Unbind(IScsiDevice device);

		DtoProtocolEndpoint GetDtoObject();
	}
}
