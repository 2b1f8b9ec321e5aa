/*
 * Writes a revision that already carries its own revision id and operation into the local store.
 * It finds the object row by Guid and creates it when absent. It then picks the mapper that
 * matches the data object's runtime type to build the revision entity, substitutes a bare revision
 * for Remove operations, links the revision to the object and saves. Unlike
 * MapperBase.AddRevision, it keeps the supplied id instead of numbering from the current maximum,
 * and it neither updates the objects list nor notifies the change tracker.
 */
using System;
using System.Linq;
using ObjectGuardLib;
using MiveRel.ClusterService.DAL.Model;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.ClusterService.DAL.Mappers
{
    public class DataRevision
    {
        public static void Add(DtoDataRevision dataRevision)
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
                sw_objects swObject = context.sw_objects.FirstOrDefault(e => e.Guid == dataRevision.ObjectUid);
                // This lookup does not filter out removed objects, so a revision for a removed
                // Guid attaches to its existing row.
                if (swObject == null)
                {
                    swObject = new sw_objects {Guid = dataRevision.ObjectUid, ObjectType = ClusterDAL.ParseObjectType(dataRevision.ObjectData.GetType())};
                    context.sw_objects.Add(swObject);
                }

                // Convert data object to entity one
                sw_revisions_base newRevision = null;
                // The checks are independent ifs, so a data object that matches more than one
                // listed type is mapped by the last matching mapper.
                if (dataRevision.ObjectData is SwClusterData)
                {
                    newRevision = ClusterDAL.Instance.Clusters.MapToEntityObject(dataRevision.ObjectData);
                }
                if (dataRevision.ObjectData is SwClusterNodeData)
                {
                    newRevision = ClusterDAL.Instance.Nodes.MapToEntityObject(dataRevision.ObjectData);
                }
                if (dataRevision.ObjectData is DtoStorageNode)
                {
                    newRevision = ClusterDAL.Instance.StorageNodes.MapToEntityObject(dataRevision.ObjectData);
                }
                if (dataRevision.ObjectData is DtoDatastore)
                {
                    newRevision = ClusterDAL.Instance.Datastore.MapToEntityObject(dataRevision.ObjectData);
                }
                if (dataRevision.ObjectData is DtoVirtualVolume)
                {
                    newRevision = ClusterDAL.Instance.Volumes.MapToEntityObject(dataRevision.ObjectData);
                }
                if (dataRevision.ObjectData is DtoCapabilityProfile)
                {
                    newRevision = ClusterDAL.Instance.CapabilityProfiles.MapToEntityObject(dataRevision.ObjectData);
                }
                if (dataRevision.ObjectData is DtoMetadata)
                {
                    newRevision = ClusterDAL.Instance.Metadata.MapToEntityObject(dataRevision.ObjectData);
                }
                if (dataRevision.ObjectData is DtoStorageNodeProfile)
                {
                    newRevision = ClusterDAL.Instance.StorageNodeProfiles.MapToEntityObject(dataRevision.ObjectData);
                }

                // A Remove revision keeps no data of its own.
                if (dataRevision.OperationType == sw_revisions_base.EOperationType.Remove)
                    newRevision = new sw_revisions_base();

                // Reached when ObjectData matches none of the listed types and the operation is
                // not Remove.
                if (newRevision == null)
                    throw new ArgumentException(string.Format("Invalid type of ObjectData in supplied revision found (\"{0}\").", dataRevision.ObjectData.GetType().Name), "dataRevision");

                // The supplied RevisionUid is used as the Id unchanged, so afterwards
                // GetCurrentRevisionId reports the highest of these ids.
                newRevision.Id = dataRevision.RevisionUid;
                newRevision.OperationType = dataRevision.OperationType;
                newRevision.Object = swObject;   
                swObject.Revisions.Add(newRevision);

                // Save a new object to database
                context.SaveChanges();
            }
        }
    }
}
