using System;
using System.Collections.Generic;
using System.Linq;
using MiveRel.VirtualVolumes.Common.Exceptions;
using MiveRelXLib;

namespace MiveRel.VirtualVolumes.Services
{
	/// <summary>
	/// MiveRel X objects cache. Acting as facade for IdeviceCollection and ITargetCollection from XObjects
	/// </summary>
	internal class MiveRelXObjectsCache : IDisposable
	{
		#region Public dependees

		/// <summary>
		/// Defines cache refresh mode
		/// </summary>
		public enum CacheRefreshMode
		{
			/// <summary>
			/// Refresh all devices and targets objects
			/// (works more slowly)
			/// </summary>
			RefreshService,

			/// <summary>
			/// Refreshed appropriate objects
			/// (works more quickly)
			/// </summary>
			FastRefresh
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Constructs the cache.
		/// </summary>
		/// <param name="xServer">MiveRel's server object to work with</param>
		public MiveRelXObjectsCache(IMiveRelServer xServer)
		{
			_xServer = xServer;
		}

		/// <summary>
		/// Closes the cache.
		/// </summary>
		public void Close()
		{
			_xServer = null;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Refreshes the cache.
		/// </summary>
		/// <param name="refreshMode">Type of cached objects to refresh</param>
		public void Refresh(CacheRefreshMode refreshMode = CacheRefreshMode.FastRefresh)
		{
			// RefreshService makes the server reload its object tree first. FastRefresh rebuilds
			// the maps from whatever the server object already holds.
			if (refreshMode == CacheRefreshMode.RefreshService)
			{
				_xServer.Refresh();
			}

			// This is only a capacity hint: 0 when there is no collection, otherwise the count
			// with a floor of 10. For example, 3 devices give 10 and 25 give 25.
			var devicesTmp = new Dictionary<string, IDevice>
				(_xServer.Devices == null ? 0 : _xServer.Devices.Count < 10 ? 10 : _xServer.Devices.Count);
			if (_xServer.Devices != null)
				foreach (IDevice xDevice in _xServer.Devices)
				{
					// Only top-level devices (no "parent") that carry an Eui64Id are taken here.
					// Add throws if two of them produce the same hash.
					if ((string.IsNullOrEmpty(xDevice.GetPropertyValue("parent")))
					    && !string.IsNullOrEmpty(xDevice.GetPropertyValue("Eui64Id")))
					{
						devicesTmp.Add(GetDeviceHash(xDevice), xDevice);
					}
				}

			var targetsTmp = new Dictionary<string, ITarget>
				(_xServer.Targets == null ? 0 : _xServer.Targets.Count < 10 ? 10 : _xServer.Targets.Count);
			if (_xServer.Targets != null)
			{
				foreach (ITarget xTarget in _xServer.Targets)
				{
					// Add throws ArgumentException if two targets share a name.
					targetsTmp.Add(GetTargetHash(xTarget), xTarget);

					if (xTarget.Devices != null)
					{
						foreach (IDevice xTargetDevice in xTarget.Devices)
						{
							// The indexer overwrites any entry with the same hash from the
							// top-level pass. Devices attached to a target are cached even when
							// they have a parent or no Eui64Id (then keyed by name).
							devicesTmp[GetDeviceHash(xTargetDevice)] = xTargetDevice;
						}
					}
				}
			}
			// Both maps are built aside and swapped in only at the end, so an exception midway
			// leaves the previous contents in place.
			_devices = devicesTmp;
			_targets = targetsTmp;
		}

		/// <summary>
		/// Refreshes the cache based on incoming object.
		/// </summary>
		/// <param name="miveRelXObject">MiveRel X object to refresh</param>
		/// <exception cref="System.ArgumentNullException">bad argument pass</exception>
		/// <exception cref="System.ArgumentException">bad argument pass</exception>
		public void Refresh(object miveRelXObject)
		{
			if (miveRelXObject == null)
			{
				throw new ArgumentNullException("Parameter is mandatory and cannot be null or empty");
			}
			// The dynamic call picks the UpdateObject overload by runtime type. Anything that is
			// neither ITarget nor IDevice reaches the object overload and throws.
			UpdateObject((dynamic) miveRelXObject);
		}

		/// <summary>
		/// Gets the specific device object.
		/// </summary>
		/// <param name="deviceHash">Unique device object hash</param>
		/// <returns>Device object</returns>
		public IDevice GetDeviceObject(string deviceHash)
		{
			// Refresh must have run before any lookup, because the maps start out null. An unknown
			// hash returns null.
			return !_devices.ContainsKey(deviceHash) ? null : _devices[deviceHash];
		}

		/// <summary>
		/// Gets the specific target object.
		/// </summary>
		/// <param name="targetHash">Unique target object hash</param>
		/// <returns>Target object</returns>
		public ITarget GetTargetObject(string targetHash)
		{
			return !_targets.ContainsKey(targetHash) ? null : _targets[targetHash];
		}

		/// <summary>
		/// Gets the devices hash.
		/// </summary>
		/// <returns></returns>
		public List<string> GetDevicesHash()
		{
			return _devices.Keys.ToList();
		}

		/// <summary>
		/// Gets the targets hash.
		/// </summary>
		/// <returns></returns>
		public List<string> GetTargetsHash()
		{
			return _targets.Keys.ToList();
		}

		/// <summary>
		/// Called when [device deleted].
		/// </summary>
		public void OnDeviceDeleted(IDevice deletedDevice)
		{
		}

		/// <summary>
		/// Called when device created.
		/// </summary>
		/// <param name="newDevice">The new device.</param>
		/// <returns>new device hash</returns>
		/// <exception cref="System.ArgumentNullException">incoming object is null</exception>
		public string OnDeviceCreated(IDevice newDevice)
		{
			if (newDevice == null)
			{
				throw new ArgumentNullException("Parameter is mandatory and cannot be null or empty");
			}
			// An existing entry under the same hash is kept, not replaced. The hash is returned
			// either way.
			if (!_devices.ContainsKey(GetDeviceHash(newDevice)))
			{
				_devices[GetDeviceHash(newDevice)] = newDevice;
			}
			return GetDeviceHash(newDevice);
		}

		#endregion

		#region IDisposable

		/// <summary>
		/// Disposes the instance.
		/// </summary>
		public void Dispose()
		{
			this._xServer = null;
		}

		#endregion

		#region Non-Public Members

		private IMiveRelServer _xServer;

		/// <summary>
		/// The cached devices
		/// </summary>
		private Dictionary<string, IDevice> _devices;

		/// <summary>
		/// The cached model
		/// </summary>
		private Dictionary<string, ITarget> _targets;

		private static string GetDeviceHash(IDevice device)
		{
			// Devices named by a scsi, mpio or ide device path are keyed by name; all others are
			// keyed by Eui64Id, or by name when they have none.
			if (device.Name.Contains("\\\\?\\scsi#") || device.Name.Contains("\\\\?\\mpio#") || device.Name.Contains("\\\\?\\ide#"))
			{
				return device.Name;
			}
			var eui64Id = device.GetPropertyValue("Eui64Id");
			return string.IsNullOrEmpty(eui64Id) ? device.Name : eui64Id;
		}

		private static string GetTargetHash(ITarget target)
		{
			return target.Name;
		}

		private void UpdateObject(ITarget target)
		{
			// Entries are only added or overwritten here, never removed. Devices that left the
			// target stay cached.
			target.Refresh();
			if (target.Devices == null)
				return;
			foreach (IDevice device in target.Devices)
			{
				_devices[GetDeviceHash(device)] = device;
			}
		}

		private void UpdateObject(IDevice device)
		{
			// The device's cache key is not recomputed after the refresh.
			device.Refresh();
		}

		/// <summary>
		/// This is the fallback for dynamic dispatch when no typed overload matches.
		/// </summary>
		private void UpdateObject(object unknownObject)
		{
			throw new VirtualVolumeException("Incompatible object passed");
		}

		#endregion
	}
}
