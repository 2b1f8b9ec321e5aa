/*
 * Routes load, save, refresh and delete requests for cluster objects to the matching table of the
 * shared `ClusterDAL.Instance`, choosing the table from the object's `EObjectType`. Typed calls
 * use the DTO's runtime type or `T`, while the untyped load first reads the object's row from the
 * generic `Objects` table to learn its type. Removal always goes through `Objects`, whatever the
 * type. Metadata is kept as separate name/value rows tied to an object uid, and it is synchronised
 * from `DtoParameter` lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiveRel.ClusterService.Common.PersistStorage;
using MiveRel.ClusterService.DAL.Mappers;
using static MiveRel.ClusterService.DAL.Model.sw_objects;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.ClusterService.DAL
{
    public class ClusterPersistStorage : IPersistStorage
    {
        /// <summary>
        /// The existence check runs before dispatch and is passed on, so `AddOrUpdate` can choose
        /// between insert and update. Only the five storage-side types are accepted; any other type
        /// throws.
        /// </summary>
        public void SaveObject(DtoBase dtoObject)
        {
            var dal = ClusterDAL.Instance;
            bool isObjectExists = MapperBase.IsObjectExists(dtoObject.Uid, dtoObject.GetType());
            switch (ClusterDAL.ParseObjectType(dtoObject.GetType()))
            {
                case EObjectType.SwClusterStorageNode:
                    // `as` hands null to `AddOrUpdate` when the runtime type does not match the
                    // case's DTO type.
                    dal.StorageNodes.AddOrUpdate(dtoObject as DtoStorageNode, isObjectExists);
                    break;
                case EObjectType.SwClusterDatastore:
                    dal.Datastore.AddOrUpdate(dtoObject as DtoDatastore, isObjectExists);
                    break;
                case EObjectType.SwClusterVolume:
                    dal.Volumes.AddOrUpdate(dtoObject as DtoVirtualVolume, isObjectExists);
                    break;
                case EObjectType.SwClusterCapabilityProfile:
                    dal.CapabilityProfiles.AddOrUpdate(dtoObject as DtoCapabilityProfile, isObjectExists);
                    break;
                case EObjectType.SwClusterStorageNodeProfile:
                    dal.StorageNodeProfiles.AddOrUpdate(dtoObject as DtoStorageNodeProfile, isObjectExists);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Refreshes the caller's object from storage by its `Uid`. `ref` is needed because the
        /// variable is replaced with the instance that `SelectByUid` returns, not modified in
        /// place.
        /// </summary>
        public void UpdateObject(ref DtoBase dtoObject)
        {
            var dal = ClusterDAL.Instance;
            switch (ClusterDAL.ParseObjectType(dtoObject.GetType()))
            {
                case EObjectType.SwClusterStorageNode:
                    dtoObject = dal.StorageNodes.SelectByUid(dtoObject.Uid);
                    break;
                case EObjectType.SwClusterDatastore:
                    dtoObject = dal.Datastore.SelectByUid(dtoObject.Uid);
                    break;
                case EObjectType.SwClusterVolume:
                    dtoObject = dal.Volumes.SelectByUid(dtoObject.Uid);
                    break;
                case EObjectType.SwClusterCapabilityProfile:
                    dtoObject = dal.CapabilityProfiles.SelectByUid(dtoObject.Uid);
                    break;
                case EObjectType.SwClusterStorageNodeProfile:
                    dtoObject = dal.StorageNodeProfiles.SelectByUid(dtoObject.Uid);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Handles eight types, three more than the generic overloads: clusters, nodes and
        /// metadata. It makes two lookups: one in `Objects` to find the type, and one in the typed
        /// table.
        /// </summary>
        public DtoBase LoadObject(string dtoUid)
        {
            var dal = ClusterDAL.Instance;
            // The uid must exist in `Objects`. The type is taken from that row, not from any type
            // the caller supplies.
            switch (ClusterDAL.ParseObjectType(dal.Objects.SelectByUid(dtoUid).GetType()))
            {
                case EObjectType.SwCluster:
                    return dal.Clusters.SelectByUid(dtoUid);

                case EObjectType.SwClusterNode:
                    return dal.Nodes.SelectByUid(dtoUid);

                case EObjectType.SwClusterStorageNode:
                    return dal.StorageNodes.SelectByUid(dtoUid);

                case EObjectType.SwClusterDatastore:
                    return dal.Datastore.SelectByUid(dtoUid);

                case EObjectType.SwClusterVolume:
                    return dal.Volumes.SelectByUid(dtoUid);

                case EObjectType.SwClusterCapabilityProfile:
                    return dal.CapabilityProfiles.SelectByUid(dtoUid);

                case EObjectType.SwClusterStorageNodeProfile:
                    return dal.StorageNodeProfiles.SelectByUid(dtoUid);

                case EObjectType.SwClusterMetadata:
                    return dal.Metadata.SelectByUid(dtoUid);

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// No `Objects` lookup is made: the table is chosen from `typeof(T)`. `as T` yields null
        /// instead of throwing when the row is not a `T`.
        /// </summary>
        public T LoadObject<T>(string dtoUid) where T : DtoBase
        {
            var dal = ClusterDAL.Instance;

            switch (ClusterDAL.ParseObjectType(typeof(T)))
            {
                case EObjectType.SwClusterStorageNode:
                    return dal.StorageNodes.SelectByUid(dtoUid) as T;

                case EObjectType.SwClusterDatastore:
                    return dal.Datastore.SelectByUid(dtoUid) as T;

                case EObjectType.SwClusterVolume:
                    return dal.Volumes.SelectByUid(dtoUid) as T;

                case EObjectType.SwClusterCapabilityProfile:
                    return dal.CapabilityProfiles.SelectByUid(dtoUid) as T;

                case EObjectType.SwClusterStorageNodeProfile:
                    return dal.StorageNodeProfiles.SelectByUid(dtoUid) as T;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// `filter` is a predicate over strings, passed unchanged to the typed table's
        /// `SelectByConstraint`.
        /// </summary>
        public List<T> LoadObjects<T>(System.Linq.Expressions.Expression<Func<string, bool>> filter) where T : DtoBase
        {
            var dal = ClusterDAL.Instance;

            switch (ClusterDAL.ParseObjectType(typeof(T)))
            {
                case EObjectType.SwClusterStorageNode:
                    // `List<T>` is invariant, so this `as` gives null unless the returned list's
                    // runtime type is exactly `List<T>`.
                    return dal.StorageNodes.SelectByConstraint<DtoStorageNode>(filter) as List<T>;

                case EObjectType.SwClusterDatastore:
                    return dal.Datastore.SelectByConstraint<DtoDatastore>(filter) as List<T>;

                case EObjectType.SwClusterVolume:
                    return dal.Volumes.SelectByConstraint<DtoVirtualVolume>(filter) as List<T>;

                case EObjectType.SwClusterCapabilityProfile:
                    return dal.CapabilityProfiles.SelectByConstraint<DtoCapabilityProfile>(filter) as List<T>;

                case EObjectType.SwClusterStorageNodeProfile:
                    return dal.StorageNodeProfiles.SelectByConstraint<DtoStorageNodeProfile>(filter) as List<T>;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The table is selected the same way as in the filtered overload, and the same `as
        /// List&lt;T&gt;` rule applies to the result.
        /// </summary>
        public List<T> LoadObjects<T>() where T : DtoBase
        {
            var dal = ClusterDAL.Instance;
            switch (ClusterDAL.ParseObjectType(typeof(T)))
            {
                case EObjectType.SwClusterStorageNode:
                    return dal.StorageNodes.SelectAll() as List<T>;

                case EObjectType.SwClusterDatastore:
                    return dal.Datastore.SelectAll() as List<T>;

                case EObjectType.SwClusterVolume:
                    return dal.Volumes.SelectAll() as List<T>;

                case EObjectType.SwClusterCapabilityProfile:
                    return dal.CapabilityProfiles.SelectAll() as List<T>;

                case EObjectType.SwClusterStorageNodeProfile:
                    return dal.StorageNodeProfiles.SelectAll() as List<T>;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void RemoveObject(string dtoUid)
        {
            ClusterDAL.Instance.Objects.Remove(dtoUid);
        }

        /// <summary>
        /// A null list clears all of the object's metadata. Otherwise each parameter is upserted or
        /// deleted by name, and names not in the list are left alone. For example,
        /// [{a,"1"},{b,null}] creates or updates `a` and removes `b` if it exists. An empty list
        /// changes nothing.
        /// </summary>
        public void UpdateMetadata(string dtoUid, List<DtoParameter> metadata)
        {
            var dal = ClusterDAL.Instance;

            if (metadata == null)
            {
                //delete all metadata
                var allMetadata = dal.Metadata.SelectObjectsAllMetadata(dtoUid);
                // A null result means there is nothing to delete.
                if (allMetadata == null)
                    return;

                foreach (var element in allMetadata)
                {
                    // Rows are deleted through the generic `Objects` table, as in `RemoveObject`.
                    dal.Objects.Remove(element.Uid);
                }

                return;
            }

            foreach (var parameter in metadata)
            {
                var metadataElement = dal.Metadata.SelectObjectsMetadataByName(dtoUid, parameter.Name);

                // A null `Value` marks the name for removal. It is not stored as a null value.
                if (parameter.Value != null)
                {
                    if (metadataElement == null)
                    {
                        // A new row gets a fresh GUID as its own uid and is tied to the object
                        // through `BindedObjectUid`.
                        metadataElement = new DtoMetadata
                        {
                            Uid = Guid.NewGuid().ToString(),
                            BindedObjectUid = dtoUid,
                            Name = parameter.Name,
                            Value = parameter.Value
                        };
                        dal.Metadata.Add(metadataElement);
                    }
                    else
                    {
                        metadataElement.Value = parameter.Value;
                        dal.Metadata.Update(metadataElement);
                    }
                }
                else if (metadataElement != null)
                {
                    // Reached only for a null value on a name that has an existing row. A null
                    // value on a missing name does nothing.
                    dal.Metadata.Remove(metadataElement.Uid);
                }
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when the metadata lookup gives null. Only `Name` and
        /// `Value` are copied, so row uids and the bound object uid are dropped.
        /// </summary>
        public List<DtoParameter> LoadMetadata(string dtoUid)
        {
            var metadata = ClusterDAL.Instance.Metadata.SelectObjectsAllMetadata(dtoUid);

            if (metadata == null)
                return null;

            return
                metadata.Select(
                        element => new DtoParameter
                        {
                            Name = element.Name,
                            Value = element.Value
                        })
                    .ToList();
        }

        /// <summary>
        /// Works in two steps: the metadata constraints give candidate uids of any type, and then
        /// only those whose stored type matches `T` are kept.
        /// </summary>
        public List<string> LoadObjectUidsByMetadataConstraints<T>(List<DtoParameter> constraints) where T : DtoBase
        {
            var objectUids = ClusterDAL.Instance.Metadata.LoadObjectUidsByMetadataConstraints(constraints);
            return ClusterDAL.Instance.FilterObjectUidsByType<T>(objectUids);
        }
    }
}
