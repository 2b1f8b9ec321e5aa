/*
 * Generic base for per-type mappers that keep each entity as a chain of revisions under one object
 * row. Reads first collect the ids of removed objects, then take the newest revision (the highest
 * Id) of each remaining object and map it back through MapToDataObject. Writes go to the static
 * AddOrUpdate and Remove of MapperBase, with this class's two mapping methods passed in. Every
 * query opens the DAL context and pairs it with a CloseDALContext(false) registered on a
 * ScopeGuard that the using block disposes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ObjectGuardLib;
using MiveRel.ClusterService.Common;
using MiveRel.ClusterService.DAL.Model;
using MiveRel.DTO;
using MiveRel.Utils.Log;

namespace MiveRel.ClusterService.DAL.Mappers
{
    /// <summary>
    /// T is the data object type, and TU is the revision entity type that OfType uses to pick this
    /// mapper's rows out of the shared revision table.
    /// </summary>
    public abstract class DalMapper<T, TU> : MapperBase where TU : sw_revisions_base where T : DtoBase
    {
        public abstract sw_revisions_base MapToEntityObject(DtoBase dataObject);

        public abstract DtoBase MapToDataObject(sw_revisions_base entityObject);

        public virtual int Count
        {
            get
            {
                var context = ClusterDAL.Instance.OpenDALContext();
                using (ScopeGuard scopeGuard = new ScopeGuard())
                {
                    scopeGuard.Add(ObjectGuardFactory<int>.Make(() =>
                    {
                        ClusterDAL.Instance.CloseDALContext(false);
                        return 0;
                    }));
                    
                    // Live objects only: one per object, none with a Remove revision.
                    List<long> removedObjects = RemovedObjects();
                    // Distinct makes an object with several revisions count once; for example,
                    // revisions for objects 1, 1, 2 and 3 with object 3 removed give 2.
                    return context.sw_revisions_base.OfType<TU>().Select(revision => revision.Object.Id).Distinct().Count(id => !removedObjects.Contains(id));
                }
            }
        }

        public virtual void AddOrUpdate(T entityData, bool bUpdate)
        {
            // The mapping methods are passed as delegates so the static base routine can build the
            // entity and read it back without knowing T or TU.
            AddOrUpdate(entityData, bUpdate, MapToEntityObject, MapToDataObject);
        }

        /// <summary>
        /// Adds new entity into Cluster storage.
        /// </summary>
        /// <param name="entityData">Data object for operation</param>
        public virtual void Add(T entityData)
        {
            AddOrUpdate(entityData, false);
        }

        /// <summary>
        /// Updates existing entity in Cluster storage.
        /// </summary>
        /// <param name="entityData">Data object for operation</param>
        public virtual void Update(T entityData)
        {
            AddOrUpdate(entityData, true);
        }

        /// <summary>
        /// Removes entity from Cluster storage.
        /// </summary>
        /// <param name="entityDataUid">Id of data object for operation</param>
        public virtual void Remove(string entityDataUid)
        {
            // SelectByUid already skips removed objects, so removing the same object twice fails
            // here with EntityNotFound.
            DtoBase dataObject = SelectByUid(entityDataUid);
            if (dataObject == null)
                throw new SwClusterServiceException_EntityNotFound(string.Format("Object with such GUID ('{0}') not found.", entityDataUid));
            Remove(dataObject);
        }

        public virtual List<T> SelectAll()
        {
            List<T> list = new List<T>();
            var context = ClusterDAL.Instance.OpenDALContext();

            using (ScopeGuard scopeGuard = new ScopeGuard())
            {
                scopeGuard.Add(ObjectGuardFactory<int>.Make(() =>
                {
                    ClusterDAL.Instance.CloseDALContext(false);
                    return 0;
                }));

                List<long> removedObjects = RemovedObjects();
                // Grouped in memory: the latest revision per group is an APPLY in SQL, which SQLite lacks.
                context.sw_revisions_base.OfType<TU>().AsEnumerable()
                    .GroupBy(revision => revision.Object.Id)
                    .Select(group => group.OrderByDescending(revision => revision.Id).FirstOrDefault())
                    .Where(revision => !removedObjects.Contains(revision.Object.Id))
                    .ToList()
                    .ForEach(entityObject => list.Add((T) MapToDataObject(entityObject)));
            }

            // Empty when no live objects of this type exist.
            return list;
        }

        /// <summary>
        /// Returns the live objects whose Uid satisfies the filter.
        /// </summary>
        public virtual List<T2> SelectByConstraint<T2>(Expression<Func<string, bool>> filter) where T2 : T
        {
            // Compiles the expression and filters in memory on each live object's Uid; Cast throws
            // InvalidCastException if any match is not a T2.
            Func<string, bool> match = filter.Compile();
            return SelectAll().Where(entry => match(entry.Uid)).Cast<T2>().ToList();
        }

        /// <summary>
        /// Returns a data storage object by ID.
        /// </summary>
        public virtual T SelectByUid(string id)
        {
            var context = ClusterDAL.Instance.OpenDALContext();

            using (ScopeGuard scopeGuard = new ScopeGuard())
            {
                scopeGuard.Add(ObjectGuardFactory<int>.Make(() =>
                {
                    ClusterDAL.Instance.CloseDALContext(false);
                    return 0;
                }));

                List<long> removedObjects = RemovedObjects();
                // Matches on Guid across all object rows regardless of type; MapToDataObject then
                // rejects a revision of the wrong entity type with InvalidParameter.
                sw_objects swObject = context.sw_objects
                        .Where(entityObject => !removedObjects.Contains(entityObject.Id))
                        .Where(entityObject => entityObject.Guid.Equals(id))
                        .FirstOrDefault();

                // A missing or removed Guid ends here without any mapping.
                if (swObject == null)
                    return default(T);

                // The newest revision is the one with the highest Id, since AddRevision numbers
                // revisions upward.
                sw_revisions_base lastReadRevision = swObject.Revisions
                    .OrderByDescending(entityObject => entityObject.Id)
                    .FirstOrDefault(); 

                return (T)MapToDataObject(lastReadRevision);
            }
        }
    }
}
