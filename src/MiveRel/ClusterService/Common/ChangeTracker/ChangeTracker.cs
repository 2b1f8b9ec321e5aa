/*
 * Turns changes to the cluster's stored objects into .NET events. Callers invoke the On...
 * methods, and each one wraps the object in a matching EventArgs subclass and sends it through the
 * single private Raise gate. One flag, flipped by DisableNotifications and EnableNotifications,
 * decides whether anything is delivered, and events raised while it is off are dropped, not
 * queued.
 */
using System;
using MiveRel.DTO;

namespace MiveRel.ClusterService.Common.ChangeTracker
{
    /// <summary>
    /// Raises an event for each change of the cluster's stored objects, unless notifications are
    /// disabled.
    /// </summary>
    public class ChangeTracker
    {
        /// <summary>
        /// Starts true, so a new tracker delivers events at once; the toggles only overwrite it, so
        /// several Disable calls are all undone by one Enable.
        /// </summary>
        private bool _notificationsEnabled = true;

        public event EventHandler ObjectDatabaseReset;
        public event EventHandler EntityAdded;
        public event EventHandler EntityUpdated;
        public event EventHandler EntityRemoved;

        public void DisableNotifications()
        {
            _notificationsEnabled = false;
        }

        public void EnableNotifications()
        {
            _notificationsEnabled = true;
        }

        public void OnObjectDatabaseReset()
        {
            Raise(ObjectDatabaseReset, EventArgs.Empty);
        }

        public void OnEntityAdded(DtoBase addedObject)
        {
            Raise(EntityAdded, new ObjectAddedEventArgs { AddedObject = addedObject });
        }

        public void OnEntityUpdated(DtoBase updatedObject, DtoBase oldObject)
        {
            Raise(EntityUpdated, new ObjectUpdatedEventArgs { UpdatedObject = updatedObject });
        }

        public void OnEntityRemoved(DtoBase removedObject)
        {
            Raise(EntityRemoved, new ObjectRemovedEventArgs { RemovedObject = removedObject });
        }

        private void Raise(EventHandler handler, EventArgs args)
        {
            if (_notificationsEnabled)
            {
                // The null-conditional call skips events with no subscribers; handlers run
                // synchronously on the caller's thread, and an exception in one stops the rest and
                // reaches the caller of the On... method.
                handler?.Invoke(this, args);
            }
        }
    }

    public class ObjectAddedEventArgs : EventArgs
    {
        public DtoBase AddedObject { get; set; }
    }

    public class ObjectUpdatedEventArgs : EventArgs
    {
        public DtoBase UpdatedObject { get; set; }
    }

    public class ObjectRemovedEventArgs : EventArgs
    {
        public DtoBase RemovedObject { get; set; }
    }
}
