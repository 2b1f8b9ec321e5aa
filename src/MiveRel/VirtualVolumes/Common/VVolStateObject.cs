using System;

using MiveRel.VirtualVolumes.Common.Exceptions;
using MiveRel.VirtualVolumes.Utils;

namespace MiveRel.VirtualVolumes.Common
{
	/// <summary>
	/// Detached is the default value of a fresh state field, so an object whose state was never
	/// set counts as detached.
	/// </summary>
	class VVolStateObject
	{
		private string _objectStateDescription = string.Empty;
		private EvVolObjectState _objectState;

		/// <summary>
		/// Every state change, including a repeat of the same state, raises OnVVolStateChanged
		/// after both fields are updated, so overrides see the new description too.
		/// </summary>
		protected void SetState(EvVolObjectState state, string stateDescription = "")
		{
            _objectState = state;
			_objectStateDescription = stateDescription;

            OnVVolStateChanged(_objectState);
		}

		protected EvVolObjectState GetState()
		{
			return _objectState;
		}

		protected string GetStateDescription()
		{
			return _objectStateDescription;
        }

        protected virtual void TestIsObjectNotDetached()
        {
			if (_objectState == EvVolObjectState.Detached)
				throw new VVolObjectInvalidState("object is detached/deleted");
        }

        /// <summary>
        /// Detached fails in TestIsObjectNotDetached first, Inactive fails here.
        /// </summary>
        protected virtual void TestIsObjectActive()
		{
            TestIsObjectNotDetached();

			if (_objectState == EvVolObjectState.Inactive)
				throw new VVolObjectInvalidState("Object is inactive");
		}

		protected virtual void OnVVolStateChanged(EvVolObjectState state)
        {
        }
	}
}
