/*
 * A do-nothing IPersistStorage: saves, updates, removals and metadata writes are dropped, single
 * loads return null, and list loads return new empty lists, so a load after a save finds nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MiveRel.ClusterService.Common.PersistStorage;
using MiveRel.DTO;

namespace MiveRel.VirtualVolumes.Utils
{
	/// <summary>
	/// Persist storage used when none is supplied: it stores nothing and loads nothing.
	/// </summary>
	internal sealed class NullPersistStorage : IPersistStorage
	{
		public void SaveObject(DtoBase dtoObject)
		{
		}

		/// <summary>
		/// The ref argument is left as the caller passed it.
		/// </summary>
		public void UpdateObject(ref DtoBase dtoObject)
		{
		}

		public DtoBase LoadObject(string dtoUid)
		{
			// Callers get the same null as for an unknown uid.
			return null;
		}

		public T LoadObject<T>(string dtoUid) where T : DtoBase
		{
			return null;
		}

		public List<T> LoadObjects<T>(Expression<Func<string, bool>> filter) where T : DtoBase
		{
			// The filter is never evaluated, and each call returns a new list, so callers can add
			// to it without affecting another caller.
			return new List<T>();
		}

		public List<T> LoadObjects<T>() where T : DtoBase
		{
			return new List<T>();
		}

		public void RemoveObject(string dtoUid)
		{
		}

		public void UpdateMetadata(string dtoUid, List<DtoParameter> metadata)
		{
		}

		public List<DtoParameter> LoadMetadata(string dtoUid)
		{
			return new List<DtoParameter>();
		}

		public List<string> LoadObjectUidsByMetadataConstraints<T>(List<DtoParameter> constraints) where T : DtoBase
		{
			return new List<string>();
		}
	}
}
