/*
 * Identifies an object by a GUID held as a Guid value and written in lowercase "D" form. The
 * string constructor throws on bad text, TryParseUid returns false instead, and NewUid creates a
 * random one.
 */
using System;

namespace MiveRel.VirtualVolumes.Common.Uid
{
	class VVolObjectUid : ObjectUid
	{
		private const string CurrentGuidFormat = "D";

		private readonly Guid _uid;

		private VVolObjectUid()
		{
		}

		public VVolObjectUid(string uid)
		{
			_uid = Guid.ParseExact(uid, CurrentGuidFormat);
		}

		private VVolObjectUid(Guid uid)
		{
			_uid = uid;
		}

		public override string ToString()
		{
			return _uid.ToString(CurrentGuidFormat);
		}

		public static VVolObjectUid NewUid()
		{
			return new VVolObjectUid(Guid.NewGuid());
		}

		public static bool TryParseUid(string uid, out VVolObjectUid uidObject)
		{
			uidObject = null;

			Guid guid;
			if (!Guid.TryParseExact(uid, CurrentGuidFormat, out guid))
				return false;

			uidObject = new VVolObjectUid(guid);
			return true;
		}
	}
}
