/*
 * Exception for an operation refused because the object with the given ObjectUid is in use. The
 * constructors only format a message and forward it to the base exception.
 */
using System;
using System.Runtime.Serialization;
using MiveRel.VirtualVolumes.Common.Uid;

namespace MiveRel.VirtualVolumes.Common.Exceptions
{
    public class VVolObjectIsUsedException : VirtualVolumeException
    {
        /// <summary>
        /// Only code inside the assembly can call this form. string.Format turns the uid into text,
        /// so the message shows whatever ToString returns for it.
        /// </summary>
        internal VVolObjectIsUsedException(ObjectUid objectUid) : 
            base(string.Format("Operation cannot be completed because object with uid('{0}') is in use", objectUid))
        {
        }

        public VVolObjectIsUsedException(string message) : base(message)
        {
        }

        public VVolObjectIsUsedException(string message, Exception inner) : base(message, inner)
        {
        }

        protected VVolObjectIsUsedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
