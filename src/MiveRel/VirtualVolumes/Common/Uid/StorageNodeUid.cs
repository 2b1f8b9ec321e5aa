/*
 * A storage node identity in service-GUID form. TryParseUid requires exact "D" text, so strings
 * that need the base constructor's repair return false.
 */
using System;

namespace MiveRel.VirtualVolumes.Common.Uid
{
	class StorageNodeUid : MiveRelServiceUid
	{
		public StorageNodeUid(string strUid)
			: base(strUid)
		{
		}

		public static bool TryParseUid(string strUid, out StorageNodeUid uidObject)
		{
			uidObject = null;

			Guid guid;
			if (!Guid.TryParseExact(strUid, CurrentGuidFormat, out guid))
				return false;

			uidObject = new StorageNodeUid(strUid);
			return true;
		}
	}
}
