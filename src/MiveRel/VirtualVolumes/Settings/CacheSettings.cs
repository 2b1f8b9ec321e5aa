/*
 * Holds the mode and size of two cache levels and fills them from a capability profile. Level 1
 * comes from the PerformanceRead capability and level 2 from PerformanceReadRedundant.
 */
namespace MiveRel.VirtualVolumes.Settings
{
	using MiveRel.VirtualVolumes.Capabilities;
	using MiveRel.DTO.VirtualVolume;
	using System;

	/// <summary>
	/// Used to store information about certain volume's cache settings.
	/// </summary>
	public class CacheSettings
	{
		#region data	
		protected ECacheMode _l1CacheMode;
		/// <summary>
		/// The unit is not fixed here; LsfsCreator sends L1Size as CacheSizeMB.
		/// </summary>
		protected int _l1CacheSize;
		protected ECacheMode _l2CacheMode;
		protected int _l2CacheSize;
		#endregion

		#region props objects
		public virtual ECacheMode L1Type
		{
			get { return _l1CacheMode; }
			set { _l1CacheMode = value; }
		}

		public virtual int L1Size
		{
			get { return _l1CacheSize; }
			set { _l1CacheSize = value; }
		}

		public virtual ECacheMode L2Type
		{
			get { return _l2CacheMode; }
			set { _l2CacheMode = value; }
		}

		public virtual int L2Size
		{
			get { return _l2CacheSize; }
			set { _l2CacheSize = value; }
		}
		#endregion

		public bool IsCacheEnabled()
		{
			return _l1CacheMode != ECacheMode.Disabled || _l2CacheMode != ECacheMode.Disabled;
		}

		/// <summary>
		/// A missing capability, or one that is not a CapabilityCache, leaves that level unchanged.
		/// </summary>
		public void LoadFromProfile(ICapabilityProfile profile)
		{
			if (profile == null)
			{
				throw new ArgumentNullException("profile", "Parameter is mandatory and cannot be null or empty");
			}

			// Evaluate cache settings
			var cacheCapability = profile.GetCapability(ECapabilityType.PerformanceRead) as CapabilityCache;
			if (cacheCapability != null)
			{
				_l1CacheMode = cacheCapability.CacheMode;
				// The size is copied only for an enabled mode, so a Disabled capability keeps
				// whatever size the level held before; level 2 follows the same rule.
				if (_l1CacheMode != ECacheMode.Disabled)
				{
					_l1CacheSize = cacheCapability.CacheSize;
				}
			}

			cacheCapability = profile.GetCapability(ECapabilityType.PerformanceReadRedundant) as CapabilityCache;
			if (cacheCapability != null)
			{
				_l2CacheMode = cacheCapability.CacheMode;
				if (_l2CacheMode != ECacheMode.Disabled)
				{
					_l2CacheSize = cacheCapability.CacheSize;
				}
			}
		}
	}
}
