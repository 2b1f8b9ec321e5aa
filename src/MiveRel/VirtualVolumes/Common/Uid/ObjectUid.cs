/*
 * Base for the identifier types. Each subclass supplies its text through ToString, and equality
 * and IsValid depend on that text alone, ignoring case.
 */
using System;
using MiveRel.Utils.Log;

namespace MiveRel.VirtualVolumes.Common.Uid
{
	public abstract class ObjectUid : IEquatable<ObjectUid>, IEquatable<string>
	{
		protected readonly ILogger Logger = VirtualVolumesComponent.Logger;

		public abstract override string ToString();

		/// <summary>
		/// Uids of different subclasses are equal whenever their texts match.
		/// </summary>
		public bool Equals(ObjectUid other)
		{
			return string.Compare(other.ToString(), ToString(), StringComparison.OrdinalIgnoreCase) == 0;
		}

		public bool Equals(string other)
		{
			return string.Compare(other, ToString(), StringComparison.OrdinalIgnoreCase) == 0;
		}

		public virtual bool IsValid()
		{
			return !string.IsNullOrEmpty(ToString());
		}
	}
}
