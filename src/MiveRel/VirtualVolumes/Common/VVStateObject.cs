/*
 * Base class that holds a virtual volume object's lifecycle state. Subclasses change the state
 * with the Set methods and call the Test methods before acting, which throw VVolObjectInvalidState
 * when the state forbids it.
 */
using MiveRel.VirtualVolumes.Common.Exceptions;

namespace MiveRel.VirtualVolumes.Common
{
    internal class VVStateObject
    {
        /// <summary>
        /// Starts as Detached, the enum's zero value, until a subclass calls a Set method.
        /// </summary>
        protected EVVObjectState _objectState;

        protected void SetActive()
        {
            _objectState = EVVObjectState.Active;
        }

        protected void SetInactive()
        {
            _objectState = EVVObjectState.Inactive;
        }

        protected void SetDetached()
        {
            _objectState = EVVObjectState.Detached;

        }

        protected void SetDegraded()
        {
            _objectState = EVVObjectState.Degraded;
        }

        protected virtual void TestIsObjectNotDetached()
        {
            if (_objectState == EVVObjectState.Detached)
            {
                throw new VVolObjectInvalidState("object is detached/deleted");
            }
        }

        /// <summary>
        /// Active and Degraded both pass; only Detached and Inactive throw.
        /// </summary>
        protected virtual void TestIsObjectActive()
        {
            // Virtual, so a subclass that overrides the detached check also changes this one.
            TestIsObjectNotDetached();

            if (_objectState == EVVObjectState.Inactive)
            {
                throw new VVolObjectInvalidState("Object is inactive");
            }
        }
    }
}
