/*
 * Stands in for a missing target so callers can hold an ITarget instead of null. Name, Id, Alias,
 * TargetType, the explicit type member and GetPropertyValue give empty strings, IsClustered is
 * false, and both collections are null. Refresh and each device or initiator operation throw
 * InvalidOperationException with the shared "does not exist" message.
 */
using System;
using MiveRel.DTO.VirtualVolume;
using MiveRel.Utils.Log;
using MiveRel.VirtualVolumes.Common.Exceptions;
using MiveRel.VirtualVolumes.Server;
using MiveRel.VirtualVolumes.Utils;
using MiveRelXLib;

namespace MiveRel.VirtualVolumes.Common.Component
{
    /// <summary>
    /// This class is used to mask use of null object as instance if ITarget (i.e. it can be used in cycles and 'using' statements)
    /// </summary>
    class MiveRelXEmptyTarget : ITarget
    {
        public string Name
        {
            get { return string.Empty; }
        }

        public string Id
        {
            get { return string.Empty; }
        }

        public string Alias
        {
            get { return string.Empty; }
        }

        public string TargetType
        {
            get { return string.Empty; }
        }

        public bool IsClustered
        {
            get { return false; }
        }

        /// <summary>
        /// Devices and Permissions are null, not empty, so loops over them need a null check first.
        /// </summary>
        public IDeviceCollection Devices
        {
            get { return null; }
        }

        public ICollection Permissions
        {
            get { return null; }
        }



        /// <summary>
        /// This explicit implementation is reachable only through an ITarget reference, and it also
        /// returns an empty string.
        /// </summary>
        string ITarget.type
        {
            get { return string.Empty; }
        }


        public string GetPropertyValue(string propertyName)
        {
            return string.Empty;
        }

        public void Refresh()
        {
            throw new InvalidOperationException(VirtualVolumeExceptionConstants.MsgMiveRelXObjectDoesNotExists);
        }

        /// <summary>
        /// Attaching, detaching and disconnecting all throw rather than silently doing nothing.
        /// </summary>
        public void AttachDevice(string deviceName)
        {
            throw new InvalidOperationException(VirtualVolumeExceptionConstants.MsgMiveRelXObjectDoesNotExists);
        }

        public void DetachDevice(string deviceName)
        {
            throw new InvalidOperationException(VirtualVolumeExceptionConstants.MsgMiveRelXObjectDoesNotExists);
        }

        public void DisconnectInitiator(string initiatorIqn)
        {
            throw new InvalidOperationException(VirtualVolumeExceptionConstants.MsgMiveRelXObjectDoesNotExists);
        }
    }
}
