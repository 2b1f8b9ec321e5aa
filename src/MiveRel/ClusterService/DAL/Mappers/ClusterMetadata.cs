/*
 * Reads and writes metadata revisions bound to cluster objects, mapping between DtoMetadata and
 * sw_metadata_revisions rows. Each query opens the shared DAL context and registers a guard that
 * closes it when the using block ends. It then loads the Guids of objects that have a Remove
 * revision and filters metadata rows against that list. Rows are ordered by descending Id, so the
 * first row met for a metadata object is its newest revision.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiveRel.ClusterService.DAL.Model;
using MiveRel.DTO;
using ObjectGuardLib;

namespace MiveRel.ClusterService.DAL.Mappers {

    public class ClusterMetadata : DalMapper<DtoMetadata, sw_metadata_revisions> {
        
        #region Interface

        public override void Add(DtoMetadata entityData) {
            // The bound object is checked first, with no type passed, so nothing is stored for
            // metadata whose target does not exist.
            if (!IsObjectExists(entityData.BindedObjectUid, null)) {
                throw new ArgumentException("Can't bind metadata to not existing cluster object.", "entityData");
            }

            AddOrUpdate(entityData, false);
        }

        void Remove(string entityDataUid) {
            base.Remove(entityDataUid);
        }

        #endregion

        #region Extension methods

        /// <summary>
        /// Returns the newest revision matching both the bound uid and the name, or null when none
        /// qualifies. Only the metadata object's own Remove revision is tested here, not the bound
        /// object's.
        /// </summary>
        public virtual DtoMetadata SelectObjectsMetadataByName(string bindedObjectUid, string metadataName) {
            var context = ClusterDAL.Instance.OpenDALContext();
            List<string> removedObjects = new List<string>();

            using (ScopeGuard scopeGuard = new ScopeGuard()) {
                // The guard closes the context when the using block ends, including on the early
                // null return and on exceptions.
                scopeGuard.Add(ObjectGuardFactory<int>.Make(() => {
                    ClusterDAL.Instance.CloseDALContext(false);
                    return 0;
                }));

                // The Guids are loaded into a list first, so the next query tests membership
                // against a fixed set of values.
                removedObjects = context.sw_revisions_base.Where(entityObject => entityObject.OperationType == sw_revisions_base.EOperationType.Remove).Select(entityObject => entityObject.Object.Guid).ToList();

                // Descending Id before FirstOrDefault picks the latest match: with matching rows
                // Id 7 and Id 12, the row with Id 12 is returned.
                var result =
                    context.sw_revisions_base.OfType<sw_metadata_revisions>().OrderByDescending(entityObject => entityObject.Id).
                        FirstOrDefault(entityObject => entityObject.BindedObjectUid.Equals(bindedObjectUid) &&
                                                      entityObject.Name.Equals(metadataName) && !removedObjects.Contains(entityObject.Object.Guid));

                if (result == null) {
                    return null;
                }

                return (DtoMetadata)MapToDataObject(result);
            }
        }

        /// <summary>
        /// Returns one entry per live metadata object bound to the uid, each at its newest
        /// revision, or an empty list when there are none.
        /// </summary>
        public virtual List<DtoMetadata> SelectObjectsAllMetadata(string bindedObjectUid) {
            var context = ClusterDAL.Instance.OpenDALContext();
            var retVal = new Dictionary<string, DtoMetadata>();
            List<string> removedObjects = new List<string>();

            using (ScopeGuard scopeGuard = new ScopeGuard()) {
                scopeGuard.Add(ObjectGuardFactory<int>.Make(() => {
                    ClusterDAL.Instance.CloseDALContext(false);
                    return 0;
                }));

                removedObjects = context.sw_revisions_base.Where(entityObject => entityObject.OperationType == sw_revisions_base.EOperationType.Remove).Select(entityObject => entityObject.Object.Guid).ToList();

                var result = context.sw_revisions_base.OfType<sw_metadata_revisions>().OrderByDescending(entityObject => entityObject.Id)
                    .Where(entityObject => entityObject.BindedObjectUid.Equals(bindedObjectUid) &&
                                           !removedObjects.Contains(entityObject.Object.Guid));

                if (!result.Any()) {
                    return retVal.Values.ToList();
                }

                // Rows arrive newest first, so the first row seen for a metadata Guid is kept and
                // older ones are skipped: revisions 12 and 7 of one object yield only 12.
                foreach (var entry in result) {
                    if (!retVal.ContainsKey(entry.Object.Guid)) {
                        retVal.Add(entry.Object.Guid, (DtoMetadata)MapToDataObject(entry));
                    }
                }
            }

            return retVal.Values.ToList();
        }

        /// <summary>
        /// Returns uids of bound objects whose current metadata meets every constraint. A null
        /// Value matches any value of that name; otherwise the row must match the concatenated
        /// string Name + Value.
        /// </summary>
        public virtual List<string> LoadObjectUidsByMetadataConstraints(List<DtoParameter> constraints) {
            List<string> constraintStrings =
                constraints.Where(entry => entry.Value != null).Select(entry => entry.Name + entry.Value).ToList();

            List<string> wildcardConstraints =
                constraints.Where(entry => entry.Value == null).Select(entry => entry.Name).ToList();

            var retVal = new List<string>();
            List<string> removedObjects = new List<string>();
            // Opened once the constraints are read, so that no failure leaves it without its close.
            var context = ClusterDAL.Instance.OpenDALContext();

            using (ScopeGuard scopeGuard = new ScopeGuard()) {
                scopeGuard.Add(ObjectGuardFactory<int>.Make(() => {
                    ClusterDAL.Instance.CloseDALContext(false);
                    return 0;
                }));

                removedObjects = context.sw_revisions_base.Where(entityObject => entityObject.OperationType == sw_revisions_base.EOperationType.Remove).Select(entityObject => entityObject.Object.Guid).ToList();

                // Keeps each metadata object's latest revision only, and drops rows whose metadata
                // object or bound object has a Remove revision.
                var result = context.sw_revisions_base.OfType<sw_metadata_revisions>().OrderByDescending(entityObject => entityObject.Id).Where(
                    entityObject =>
                    (wildcardConstraints.Contains(entityObject.Name) ||
                     constraintStrings.Contains(entityObject.Name + entityObject.Value)) &&
                    !context.sw_revisions_base.Any(later => later.Object.Id == entityObject.Object.Id && later.Id > entityObject.Id) &&
                    !removedObjects.Contains(entityObject.Object.Guid) && !removedObjects.Contains(entityObject.BindedObjectUid));

                if (!result.Any()) {
                    return retVal;
                }

                // A group passes when its distinct wildcard names plus its matching constant pairs
                // reach the constraint count. Example: constraints role=db and zone=null, and a
                // group holding role=db and zone=eu: this gives 1 + 1 = 2 against a count of 2, so
                // the uid is added.
                foreach (
                    var grouping in
                        result.GroupBy(entityObject => entityObject.BindedObjectUid)) {
                    var groupingConstants = grouping.Select(
                            entry =>
                            new DtoParameter {
                                Name = entry.Name,
                                Value = entry.Value,
                            });

                    var groupingWildcards = grouping.Select(entry => entry.Name);

                    var matchesWildcards = wildcardConstraints.Intersect(groupingWildcards).Count();
                    // Constants are compared with the group's new DtoParameter objects through
                    // DtoParameter's own equality, and Intersect counts distinct items only.
                    var matchesConstants = constraints.Intersect(groupingConstants).Count();
                    if (matchesWildcards + matchesConstants >= constraints.Count) {
                            retVal.Add(grouping.Key);
                    }
                }
            }

            return retVal;
        }
        #endregion

        #region Static methods

        /// <summary>
        /// Builds a revision row holding only name, value and bound uid. Its Id and owning Object
        /// are not set here.
        /// </summary>
        public override sw_revisions_base MapToEntityObject(DtoBase dataObject) {
            var metadata = dataObject as DtoMetadata;
            if (metadata == null) {
                throw new SwClusterServiceException_InvalidParameter("Supplied dataObject has wrong type.");
            }

            return new sw_metadata_revisions() {
                Name = metadata.Name,
                Value = metadata.Value,
                BindedObjectUid = metadata.BindedObjectUid
            };
        }

        public override DtoBase MapToDataObject(sw_revisions_base entityObject) {
            var metadata = entityObject as sw_metadata_revisions;
            if (metadata == null) {
                throw new SwClusterServiceException_InvalidParameter("Supplied entityObject has wrong type.");
            }

            // Uid is the owning object's Guid and Revision is this row's Id, so all revisions of
            // one metadata object share a Uid.
            return new DtoMetadata {
                Uid = metadata.Object.Guid,
                Revision = metadata.Id,
                Name = metadata.Name,
                Value = metadata.Value,
                BindedObjectUid = metadata.BindedObjectUid,
            };
        }
        #endregion
    }
}
