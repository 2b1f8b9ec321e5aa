/*
 * Maps the cluster record between its data object and its revision entity, and allows at most one
 * live cluster: Add refuses when a live cluster already exists, and GetData returns that single
 * cluster. Reads and writes go through the generic revision store of the base mappers, so each
 * save appends a revision rather than overwriting one.
 */
using System.Linq;
using MiveRel.ClusterService.Common;
using MiveRel.ClusterService.DAL.Model;
using MiveRel.DTO;
using MiveRel.Utils.Log;

namespace MiveRel.ClusterService.DAL.Mappers
{
    public class Cluster : DalMapper<SwClusterData, sw_clusters_revisions>
    {
        public override void Add(SwClusterData entityData)
        {
            // Count counts only live objects, so a cluster that has been removed no longer blocks
            // adding a new one.
            if (Count > 0)
            {
                LogManager.GetLogger().Error("Cluster already exists. Can't create more than ONE cluster.");
                throw new SwClusterServiceException_EntityAlreadyExists("Cluster already exists. Can't create more than ONE cluster.");
            }
             
            AddOrUpdate(entityData, false);
        }

        public SwClusterData GetData()
        {
            // Null when no live cluster exists.
            return SelectAll().FirstOrDefault();
        }

        public override sw_revisions_base MapToEntityObject(DtoBase dataObject)
        {
            SwClusterData dataBaseObject = dataObject as SwClusterData;            
            if (dataBaseObject == null)
                throw new SwClusterServiceException_InvalidParameter("Supplied dataObject has wrong type.");

            // Id, OperationType and Object are left unset here; AddRevision or DataRevision.Add
            // fills them in before saving.
            return new sw_clusters_revisions { Name = dataBaseObject.Name, Login = dataBaseObject.Login, Password = dataBaseObject.Password, Description = dataBaseObject.Description, Status = dataBaseObject.Status, StatusDescription = dataBaseObject.StatusDescription };
        }

        public override DtoBase MapToDataObject(sw_revisions_base entityObject)
        {
            sw_clusters_revisions entityBaseObject = entityObject as sw_clusters_revisions;
            if (entityBaseObject == null)
                throw new SwClusterServiceException_InvalidParameter("Supplied entityObject has wrong type.");

            // Uid comes from the owning object's Guid and Revision from this revision's own Id.
            return new SwClusterData { Uid = entityBaseObject.Object.Guid, Revision = entityBaseObject.Id, Name = entityBaseObject.Name, Login = entityBaseObject.Login, Password = entityBaseObject.Password, Description = entityBaseObject.Description, Status = entityBaseObject.Status, StatusDescription = entityBaseObject.StatusDescription };
        }
    }
}
