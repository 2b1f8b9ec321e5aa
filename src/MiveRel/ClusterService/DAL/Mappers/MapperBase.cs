/*
 * Holds the shared revision-store operations behind every mapper: existence checks, the current
 * revision number, and the add, update and remove paths that append a revision to an object row.
 * Nothing is overwritten. Add creates an object row with its first revision, Update appends a
 * revision to a live row, and Remove appends a data-less Remove revision that makes RemovedObjects
 * list the object from then on. After a write, the objects list held by ClusterDAL is updated and
 * the change tracker is told of the change. Every method opens the DAL context and pairs it with
 * CloseDALContext(false) on a ScopeGuard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObjectGuardLib;
using MiveRel.ClusterService.Common;
using MiveRel.ClusterService.DAL.Model;
using MiveRel.DTO;
using MiveRel.Utils.Log;

namespace MiveRel.ClusterService.DAL.Mappers
{
    public class MapperBase
    {
        /// <summary>
        /// Checks whether specified object exists in database or not.
        /// </summary>
        /// <param name="id">GUID of object to check</param>
        /// <param name="objectType">Optional object type to check</param>
        public static bool IsObjectExists(string id, Type objectType = null)
        {
            var context = ClusterDAL.Instance.OpenDALContext();

            using (ScopeGuard scopeGuard = new ScopeGuard())
            {
                scopeGuard.Add(ObjectGuardFactory<int>.Make(() =>
                {
                    ClusterDAL.Instance.CloseDALContext(false);
                    return 0;
                }));

                // Removed objects are filtered out first, so a removed Guid reports false even
                // though its row remains.
                List<long> removedObjects = RemovedObjects();
                sw_objects swObject = context.sw_objects
                    .Where(entityObject => !removedObjects.Contains(entityObject.Id))
                    .Where(entityObject => entityObject.Guid.Equals(id))
                    .FirstOrDefault();

                if (swObject == null)
                    return false;

                // When a type is given, a live object of another type also reports false.
                if (objectType != null && swObject.ObjectType != ClusterDAL.ParseObjectType(objectType))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Retrieves Revision ID of last update
        /// </summary>
        public static long GetCurrentRevisionId()
        {
            var context = ClusterDAL.Instance.OpenDALContext();
            using (ScopeGuard scopeGuard = new ScopeGuard())
            {
                scopeGuard.Add(ObjectGuardFactory<int>.Make(() =>
                {
                    ClusterDAL.Instance.CloseDALContext(false);
                    return 0;
                }));

                // Takes the highest Id across every entity type; FirstOrDefault gives 0 on an
                // empty table.
                return context.sw_revisions_base
                    .OrderByDescending(entry => entry.Id)
                    .Select(entry => entry.Id)
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Adds or updates some entity object
        /// </summary>
        public static void AddOrUpdate(DtoBase dataObject, bool bUpdate, Func<DtoBase, sw_revisions_base> createEntityObjectFunction, Func<sw_revisions_base, DtoBase> createDataObjectFunction)
        {
            // Validation runs before any mapping or database work, so an invalid object leaves the
            // store unchanged.
            if (!dataObject.IsValid())
            {
                LogManager.GetLogger().Error("Supplied Cluster object in invalid state and can't be added.");
                throw new SwClusterServiceException_ObjectNotValid("Cluster object in invalid state and can't be added.");
            }

            sw_revisions_base entityObject = createEntityObjectFunction(dataObject);
            // The flag alone decides the operation type; Add then makes AddRevision create a new
            // object row, while Update requires a live one.
            entityObject.OperationType = bUpdate ? sw_revisions_base.EOperationType.Update : sw_revisions_base.EOperationType.Add;
            AddRevision(dataObject.Uid, entityObject, ClusterDAL.ParseObjectType(dataObject.GetType()));
            // The new revision Id is copied back only after AddRevision has assigned it, so the
            // objects list and the tracker see the stored revision number.
            dataObject.Revision = entityObject.Id;
            ClusterDAL.Instance.UpdateObjectsList(dataObject, false);

            if (bUpdate)
                ClusterDAL.Instance.ChangeTracker.OnEntityUpdated(dataObject, null);
            else
                ClusterDAL.Instance.ChangeTracker.OnEntityAdded(dataObject);
        }

        /// <summary>
        /// Removes entity from Cluster storage.
        /// </summary>
        /// <param name="dataObject">Data object for operation</param>
        public virtual void Remove(DtoBase dataObject)
        {
            if (!dataObject.IsValid())
            {
                LogManager.GetLogger().Error("Supplied Cluster object in invalid state and can't be added.");
                throw new SwClusterServiceException_ObjectNotValid("Cluster object in invalid state and can't be added.");
            }

            // The Remove revision carries no mapped data; only its OperationType marks the object
            // as removed for all later reads.
            sw_revisions_base entityObject = new sw_revisions_base {OperationType = sw_revisions_base.EOperationType.Remove};
            AddRevision(dataObject.Uid, entityObject, ClusterDAL.ParseObjectType(dataObject.GetType()));
            // The true flag tells UpdateObjectsList that this is a removal, where AddOrUpdate
            // passes false.
            ClusterDAL.Instance.UpdateObjectsList(dataObject, true);
            ClusterDAL.Instance.ChangeTracker.OnEntityRemoved(dataObject);
        }

        public static void AddRevision(string swObjectId, sw_revisions_base newRevision, sw_objects.EObjectType objectType)
        {
            var context = ClusterDAL.Instance.OpenDALContext();
            using (ScopeGuard scopeGuard = new ScopeGuard())
            {
                scopeGuard.Add(ObjectGuardFactory<int>.Make(() =>
                {
                    ClusterDAL.Instance.CloseDALContext(false);
                    return 0;
                }));

                // Get existing entity object or create new one if necessary
                sw_objects swObject;
                // Add always creates a fresh object row without looking up the Guid; the
                // single-cluster check in Cluster.Add happens before this.
                if (newRevision.OperationType == sw_revisions_base.EOperationType.Add)
                {
                    swObject = new sw_objects { Guid = swObjectId, ObjectType = objectType };
                    context.sw_objects.Add(swObject);
                }                
                else
                {
                    // Get existing entity
                    List<long> removedObjects = RemovedObjects();
                    // Update and Remove need a live row; a Guid whose object already has a Remove
                    // revision throws EntityNotFound.
                    swObject = context.sw_objects
                        .Where(entityObject => !removedObjects.Contains(entityObject.Id))
                        .FirstOrDefault(e => e.Guid == swObjectId);

                    if (swObject == null)
                        throw new SwClusterServiceException_EntityNotFound(string.Format("Object with such GUID ('{0}') not found.", swObjectId));
                }

                // Numbers revisions from the global maximum plus one: if the highest stored Id is
                // 41, the new revision gets 42, and on an empty store it gets 1.
                newRevision.Id = GetCurrentRevisionId() + 1;
                swObject.Revisions.Add(newRevision);

                // Save a new object to database
                context.SaveChanges();
            }
        }

        protected static List<long> RemovedObjects()
        {
            var context = ClusterDAL.Instance.OpenDALContext();
            using (ScopeGuard scopeGuard = new ScopeGuard())
            {
                scopeGuard.Add(ObjectGuardFactory<int>.Make(() =>
                {
                    ClusterDAL.Instance.CloseDALContext(false);
                    return 0;
                }));
             
                // Lists every object with at least one Remove revision, whatever revisions follow
                // it; an object removed twice appears twice.
                return context.sw_revisions_base
                    .Where(entityObject => entityObject.OperationType == sw_revisions_base.EOperationType.Remove)
                    .Select(entityObject => entityObject.Object.Id)
                    .ToList();
            }
        }
    }
}
