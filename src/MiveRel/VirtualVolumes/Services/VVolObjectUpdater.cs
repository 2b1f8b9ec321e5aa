/*
 * Routes an incoming DTO to the manager singleton that owns its kind of object, choosing the
 * target by the DTO's runtime type.
 */
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Capabilities;

namespace MiveRel.VirtualVolumes.Services
{
	/// <summary>
	/// Update Virtual Volumes object from incoming DTO
	/// </summary>
	internal static class VVolObjectUpdater
	{
		/// <summary>
		/// DTO object to update internal representation
		/// </summary>
		/// <param name="objectData">Updated DTO object</param>
		public static void UpdateObject(DtoBase objectData)
		{
			// The dynamic cast defers overload choice to run time: a DtoVirtualVolume goes to
			// VirtualVolumesManager, and any type without its own overload falls to the object
			// overload.
			DoUpdate((dynamic) objectData);
		}

		private static void DoUpdate(DtoDatastore objectData)
		{
			DatastoresManager.Instance.UpdateObject(objectData);
		}

		private static void DoUpdate(DtoVirtualVolume objectData)
		{
			VirtualVolumesManager.Instance.UpdateObject(objectData);
		}

		private static void DoUpdate(DtoStorageNodeProfile objectData)
		{
			StorageNodeProfilesManager.Instance.UpdateObject(objectData);
		}

		private static void DoUpdate(DtoStorageNode objectData)
		{
			StorageNodesManager.Instance.UpdateObject(objectData);
		}

		private static void DoUpdate(DtoCapabilityProfile objectData)
		{
			CapabilityProfilesManager.Instance.UpdateObject(objectData);
		}

		private static void DoUpdate(object objectData)
		{
			// Reached for DTO types with no matching overload, so unsupported updates fail instead
			// of being dropped silently.
			throw new System.NotSupportedException("Dto type is not supported");
		}
	}
}
