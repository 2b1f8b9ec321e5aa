/*
 * Base exception for virtual-volume errors with the four usual constructors. The protected one,
 * together with [Serializable], lets runtime serialization rebuild an instance.
 */
using System;
using System.Runtime.Serialization;

namespace MiveRel.VirtualVolumes.Common.Exceptions
{
	[Serializable]
	public class VirtualVolumeException : SystemException
	{
		public VirtualVolumeException()
		{
		}

		public VirtualVolumeException(string message)
			: base(message)
		{
		}

		public VirtualVolumeException(string message, Exception inner)
			: base(message, inner)
		{
		}

		protected VirtualVolumeException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
