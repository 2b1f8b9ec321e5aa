/*
 * Converts cluster node data to and from sw_nodes_revisions rows, copying address, name and
 * description both ways. Reads also fill Uid from the owning object's Guid and Revision from the
 * row Id. Either direction throws SwClusterServiceException_InvalidParameter on a null argument or
 * one of the wrong type.
 */
using MiveRel.ClusterService.DAL.Model;
using MiveRel.DTO;

namespace MiveRel.ClusterService.DAL.Mappers {
    
    public class ClusterNode : DalMapper<SwClusterNodeData, sw_nodes_revisions > {
        #region Static methods

        public override sw_revisions_base MapToEntityObject(DtoBase dataObject) {
            var clusterNode = dataObject as SwClusterNodeData;
            if (clusterNode == null) {
                throw new SwClusterServiceException_InvalidParameter("Supplied dataObject has wrong type.");
            }

            // Uid and Revision are not copied into the row; they are filled in from the stored
            // object and its row Id when the row is read back.
            return new sw_nodes_revisions {
                Address = clusterNode.Address,
                Name = clusterNode.Name,
                Description = clusterNode.Description
            };
        }

        public override DtoBase MapToDataObject(sw_revisions_base entityObject) {
            var node = entityObject as sw_nodes_revisions;
            if (node == null) {
                throw new SwClusterServiceException_InvalidParameter("Supplied entityObject has wrong type.");
            }

            return new SwClusterNodeData {
                Uid = node.Object.Guid,
                Address = node.Address,
                Revision = node.Id,
                Name = node.Name,
                Description = node.Description,
            };
        }

        #endregion
    }
}
