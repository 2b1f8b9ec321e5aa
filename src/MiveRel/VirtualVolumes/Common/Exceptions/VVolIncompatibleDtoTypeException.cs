/*
 * Exception for a DTO instance that does not match the expected type. Every constructor hands its
 * work to the VirtualVolumeException base.
 */
using System;
using System.Runtime.Serialization;

namespace MiveRel.VirtualVolumes.Common.Exceptions
{
    public class VVolIncompatibleDtoTypeException : VirtualVolumeException
    {
        private const string DefIncompatibleDtoTypeException = "Passed instance of DTO object is incompatible!";

        /// <summary>
        /// Supplies the fixed default message, so callers can throw this without writing their own
        /// text.
        /// </summary>
        public VVolIncompatibleDtoTypeException() : base(DefIncompatibleDtoTypeException)
        {
        }

        public VVolIncompatibleDtoTypeException(string message, Exception inner) : base(message, inner)
        {
        }

        protected VVolIncompatibleDtoTypeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
