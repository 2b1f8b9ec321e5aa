/*
 * Maps DtoStorageNode to sw_storage_node_revisions rows and back. Plain fields are copied one to
 * one. The authentication data is stored as an XML string produced by ObjectSerializer and parsed
 * back with FromXml on read.
 */
using System.Xml.Linq;
using MiveRel.ClusterService.DAL.Model;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using MiveRel.Utils;

namespace MiveRel.ClusterService.DAL.Mappers {
    public class ClusterStorageNode : DalMapper<DtoStorageNode, sw_storage_node_revisions> {
        #region Static Methods

        public override sw_revisions_base MapToEntityObject(DtoBase dataObject) {
            var dataObjectAsStorageNode = (dataObject as DtoStorageNode);
            // The as-cast gives null both for a null argument and for a different DTO type, so
            // both cases end in the same exception.
            if (dataObjectAsStorageNode == null) {
                throw new SwClusterServiceException_InvalidParameter("Supplied dataObject has wrong type.");                
            }

            // AuthData is written with SaveOptions.DisableFormatting, so the column holds
            // single-line XML. Uid and Revision are not stored in the row.
            return new sw_storage_node_revisions()
            {
                IpAddress = dataObjectAsStorageNode.IpAddress,
                HostName = dataObjectAsStorageNode.HostName,
                PortNumber = dataObjectAsStorageNode.PortNumber,
                Name = dataObjectAsStorageNode.Name,
                Description = dataObjectAsStorageNode.Description,
                Status = dataObjectAsStorageNode.Status,
                StatusDescription = dataObjectAsStorageNode.StatusDescription,
                AuthData = ObjectSerializer<DtoAuthenticationData>.ToXElement(dataObjectAsStorageNode.AuthData).ToString(SaveOptions.DisableFormatting),
            };
        }

        public override DtoBase MapToDataObject(sw_revisions_base entityObject) {
            var entityObjectAsStorageNode = (entityObject as sw_storage_node_revisions);
            if (entityObjectAsStorageNode == null) {
                throw new SwClusterServiceException_InvalidParameter("Supplied entityObject has wrong type.");                
            }

            // Revision is the Id of the row being read, and Uid is the Guid of the object that
            // owns it, which all of that object's revisions share.
            return new DtoStorageNode()
            {
                Uid = entityObjectAsStorageNode.Object.Guid,
                Revision = entityObjectAsStorageNode.Id,
                IpAddress = entityObjectAsStorageNode.IpAddress,
                HostName = entityObjectAsStorageNode.HostName,
                PortNumber = entityObjectAsStorageNode.PortNumber,
                Description = entityObjectAsStorageNode.Description,
                Name = entityObjectAsStorageNode.Name,
                Status = entityObjectAsStorageNode.Status,
                StatusDescription = entityObjectAsStorageNode.StatusDescription,
                AuthData = ObjectSerializer<DtoAuthenticationData>.FromXml(entityObjectAsStorageNode.AuthData),
            };
        }

        #endregion
    }
}
