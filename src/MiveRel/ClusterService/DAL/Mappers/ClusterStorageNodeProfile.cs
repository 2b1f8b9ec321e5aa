/*
 * Maps DtoStorageNodeProfile to sw_storage_node_profiles_revisions rows and back. The node uid,
 * name and description are copied as they are. The interface profiles, protocol endpoints and
 * storage spaces lists are each serialized to an XML string with ObjectSerializer and read back
 * with FromXml.
 */
using System.Collections.Generic;
using MiveRel.ClusterService.DAL.Model;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using MiveRel.Utils;

namespace MiveRel.ClusterService.DAL.Mappers {
    public class ClusterStorageNodeProfile : DalMapper<DtoStorageNodeProfile, sw_storage_node_profiles_revisions> {
        #region Static Methods

        public override sw_revisions_base MapToEntityObject(DtoBase dataObject) {
            var asProfile = (dataObject as DtoStorageNodeProfile);
            if (asProfile == null) {
                throw new SwClusterServiceException_InvalidParameter("Supplied dataObject has wrong type.");
            }

            // XElement.ToString() is called here without options, so the stored XML keeps its
            // indented form. The plural DTO property ProtocolEndpoints maps to the singular column
            // ProtocolEndpoint.
            return new sw_storage_node_profiles_revisions() {
                NodeUid = asProfile.NodeUid,
                Name = asProfile.Name,
                Description = asProfile.Description,
                InterfaceProfiles = ObjectSerializer<List<DtoNetworkInterfaceProfile>>.ToXElement(asProfile.InterfaceProfiles).ToString(),
                ProtocolEndpoint = ObjectSerializer<List<string>>.ToXElement(asProfile.ProtocolEndpoints).ToString(),
                StorageSpaces = ObjectSerializer<List<string>>.ToXElement(asProfile.StorageSpaces).ToString()
            };
        }

        public override DtoBase MapToDataObject(sw_revisions_base entityObject) {
            var entityAsProfile = (entityObject as sw_storage_node_profiles_revisions);
            if (entityAsProfile == null) {
                throw new SwClusterServiceException_InvalidParameter("Supplied entityObject has wrong type.");
            }

            // Each list is rebuilt from its own XML column with the same element type it was
            // written with. Revision is the row Id and Uid is the owning object's Guid.
            return new DtoStorageNodeProfile()
            {
                Uid = entityAsProfile.Object.Guid,
                Revision = entityAsProfile.Id,
                NodeUid = entityAsProfile.NodeUid,
                Name = entityAsProfile.Name,
                Description = entityAsProfile.Description,
                InterfaceProfiles = ObjectSerializer<List<DtoNetworkInterfaceProfile>>.FromXml(entityAsProfile.InterfaceProfiles),
                ProtocolEndpoints = ObjectSerializer<List<string>>.FromXml(entityAsProfile.ProtocolEndpoint),
                StorageSpaces = ObjectSerializer<List<string>>.FromXml(entityAsProfile.StorageSpaces)
            };
        }

        #endregion
    }
}
