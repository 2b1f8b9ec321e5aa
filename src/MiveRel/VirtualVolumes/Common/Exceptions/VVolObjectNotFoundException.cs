/*
 * Exception for a lookup by ObjectUid that finds no object. All the constructors forward to
 * VirtualVolumeException, and one formats the message from the missing uid.
 */
using System;
using System.Runtime.Serialization;
using MiveRel.VirtualVolumes.Common.Uid;

namespace MiveRel.VirtualVolumes.Common.Exceptions
{
    public class VVolObjectNotFoundException : VirtualVolumeException
    {
        /// <summary>
        /// This is the assembly-internal form. The uid goes into the parentheses of the message,
        /// giving "Object with uid:(&lt;uid text&gt;) not found".
        /// </summary>
        internal VVolObjectNotFoundException(ObjectUid notFoundObject):
            base(string.Format("Object with uid:({0}) not found", notFoundObject))
        {
            
        }

        public VVolObjectNotFoundException(string message) : base(message)
        {
        }

        public VVolObjectNotFoundException(string message, Exception inner) : base(message, inner)
        {
        }

        protected VVolObjectNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
