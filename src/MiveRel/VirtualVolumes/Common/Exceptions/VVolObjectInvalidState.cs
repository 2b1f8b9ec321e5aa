/*
 * Exception for an operation refused because an object, identified by its ObjectUid, is in an
 * incompatible state. Each constructor only builds a message and passes it to the base class.
 */
using System;
using System.Runtime.Serialization;
using MiveRel.VirtualVolumes.Common.Uid;

namespace MiveRel.VirtualVolumes.Common.Exceptions
{
    /// <summary>
    /// With no access modifier the class is internal to its assembly, even though most of its
    /// constructors are public.
    /// </summary>
    class VVolObjectInvalidState : VirtualVolumeException
    {
        /// <summary>
        /// Puts the uid text and the caller's state string into the message. For example, state
        /// "Locked" ends the message with "in incompatible state 'Locked'".
        /// </summary>
        internal VVolObjectInvalidState(ObjectUid vvolObject, string stateStr) :
            base(string.Format("Operation cannot be completed because object with uid('{0}') is in incompatible state '{1}'", vvolObject.ToString(), stateStr))
        {
        }

        public VVolObjectInvalidState(string message): base(message)
        {
        }

        public VVolObjectInvalidState(string message, Exception inner) : base(message, inner)
        {
        }

        protected VVolObjectInvalidState(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
