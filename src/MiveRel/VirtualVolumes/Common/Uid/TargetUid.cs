/*
 * Identifies a target by any non-empty string kept verbatim; equality ignores case.
 */
using System;

namespace MiveRel.VirtualVolumes.Common.Uid
{
	class TargetUid : ObjectUid
	{
		private readonly string _uid;

		private TargetUid()
		{
		}

		public TargetUid(string targetUid)
		{
			if (string.IsNullOrEmpty(targetUid))
				throw new ArgumentNullException("targetUid");

			_uid = targetUid;
		}

		public override string ToString()
		{
			return _uid;
		}
	}
}
