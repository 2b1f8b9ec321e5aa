/*
 * Wraps a service GUID kept as text in "D" form: 36 characters with hyphens in 8-4-4-4-12 groups.
 * Malformed input is repaired where possible before the exact-format check, and only text that
 * still fails that check throws.
 */
using System;

namespace MiveRel.VirtualVolumes.Common.Uid
{
	class MiveRelServiceUid : ObjectUid
	{
		protected const string CurrentGuidFormat = "D";

		protected string _uid = string.Empty;

		private MiveRelServiceUid()
		{
		}

		public MiveRelServiceUid(string strUid)
		{
			if (string.IsNullOrEmpty(strUid))
				throw new ArgumentNullException("strUid");

			if (strUid.Length != 36 || strUid.IndexOf(' ') != -1)
			{
				Logger.Info(string.Format("Storage Node GUID should be fixed: '{0}'", strUid));
				TryFixGuid(ref strUid);
				Logger.Info(string.Format("Fixed Storage Node GUID: '{0}'", strUid));
			}

			Guid guid;
			if (!Guid.TryParseExact(strUid, CurrentGuidFormat, out guid))
				throw new ArgumentNullException("strUid", "Uid string has invalid format.");

			_uid = strUid;
		}

		private void TryFixGuid(ref string strUid)
		{
			strUid = strUid.Replace(' ', '0');
			if (strUid.Length != 36)
			{
				// Index 23 is where the fourth hyphen sits in "D" form, so a 35-character string
				// missing it is restored. Text shorter than 23 characters makes Insert throw
				// ArgumentOutOfRangeException.
				strUid = strUid.Insert(23, "-");
			}
		}

		public override string ToString()
		{
			return _uid;
		}
	}
}
