/*
 * Shared message texts for argument and state exceptions; the empty MiveRelX placeholders throw
 * with the last one.
 */
namespace MiveRel.VirtualVolumes.Common.Exceptions
{
	sealed class VirtualVolumeExceptionConstants
	{
		public const string MsgParameterIsMandatory = "Parameter is mandatory and cannot be null or empty";
		public const string MsgIncompatibleObject = "Incompatible object passed";
		public const string MsgMiveRelXObjectDoesNotExists = "MiveRelX object does not exists";
	}
}
