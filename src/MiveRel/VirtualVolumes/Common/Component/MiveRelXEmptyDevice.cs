/*
 * Stands in for a missing device so callers can keep an IDevice instead of a null reference.
 * Descriptive members answer with empty strings, false or null. Members that need a real device
 * throw InvalidOperationException with the shared "does not exist" message: SectorSize, State and
 * every action method. Callers can read Exists, which is always false here, before touching any
 * member that throws.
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
    /// This class is used to mask use of null object as instance of IDevice (i.e. it can be used in cycles and 'using' statements)
    /// </summary>
    class MiveRelXEmptyDevice : IDevice
    {
        public string Name
        {
            get { return string.Empty; }
        }

        public string DeviceType
        {
            get { return string.Empty; }
        }

        public string DeviceId
        {
            get { return string.Empty; }
        }

        public string File
        {
            get { return string.Empty; }
        }

        public string TargetName
        {
            get { return string.Empty; }
        }

        public string TargetId
        {
            get { return string.Empty; }
        }

        public string Size
        {
            get { return string.Empty; }
        }

        public string CacheMode
        {
            get { return string.Empty; }
        }

        public string CacheSize
        {
            get { return string.Empty; }
        }

        public string CacheBlockExpiryPeriod
        {
            get { return string.Empty; }
        }

        public bool Exists
        {
            get { return false; }
        }

        public string DeviceLUN
        {
            get { return string.Empty; }
        }

        public bool IsSnapshotsSupported
        {
            get { return false; }
        }

        /// <summary>
        /// Returns null rather than an empty collection, so a caller enumerating snapshots must
        /// still check for null.
        /// </summary>
        public ICollection Snapshots
        {
            get { return null; }
        }

        /// <summary>
        /// Unlike the text properties, this has no empty value to fall back on, so reading it
        /// throws.
        /// </summary>
        public int SectorSize
        {
            get { throw new InvalidOperationException(VirtualVolumeExceptionConstants.MsgMiveRelXObjectDoesNotExists); }
        }

        public SW_DEVICE_STATE State
        {
            get { throw new InvalidOperationException(VirtualVolumeExceptionConstants.MsgMiveRelXObjectDoesNotExists); }
        }

        /// <summary>
        /// Any property name, including null, yields an empty string because the argument is
        /// ignored.
        /// </summary>
        public string GetPropertyValue(string propertyName)
        {
            return string.Empty;
        }

        /// <summary>
        /// Refresh and every mutating method below throw, so a caller that may hold this
        /// placeholder has to check Exists before calling them.
        /// </summary>
        public void Refresh()
        {
            throw new InvalidOperationException(VirtualVolumeExceptionConstants.MsgMiveRelXObjectDoesNotExists);
        }

        public void ExtendDevice(int sizeToExtendInMb)
        {
            throw new InvalidOperationException(VirtualVolumeExceptionConstants.MsgMiveRelXObjectDoesNotExists);
        }

        public void TakeSnapshot(string name, string description)
        {
            throw new InvalidOperationException(VirtualVolumeExceptionConstants.MsgMiveRelXObjectDoesNotExists);
        }

        public void DeleteSnapshot(uint snapshotId)
        {
            throw new InvalidOperationException(VirtualVolumeExceptionConstants.MsgMiveRelXObjectDoesNotExists);
        }

        /// <summary>
        /// Both DeleteSnapshot overloads, taking a uint or a ulong id, fail the same way.
        /// </summary>
        public void DeleteSnapshot(ulong snapshotID)
        {
            throw new InvalidOperationException(VirtualVolumeExceptionConstants.MsgMiveRelXObjectDoesNotExists);
        }

        public void EnableCache(bool enable)
        {
            throw new InvalidOperationException(VirtualVolumeExceptionConstants.MsgMiveRelXObjectDoesNotExists);
        }
    }
}
