/*
 * Converts datastores between DtoDatastore and sw_datastore_revisions rows. Scalar fields are
 * copied one to one. The capability-profile list and the storage-node-profile list, both lists of
 * strings, are each stored as compact XML text and parsed back on read. Uid and Revision are not
 * written; on read they come from the owning sw_objects Guid and the revision Id. Neither
 * direction touches the entity's State column.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;

using MiveRel.ClusterService.DAL.Model;

using MiveRel.Utils;

namespace MiveRel.ClusterService.DAL.Mappers
{
    /// <summary>
    /// Mapper Dto.VirtualVolume.DtoDatastore to sw_datastore_revisions from ClusterService database.
    /// </summary>
    public class ClusterDatastore : DalMapper<DtoDatastore, sw_datastore_revisions>
    {
        /// <summary>
        /// Null input, or any input that is not a DtoDatastore, is rejected with
        /// SwClusterServiceException_InvalidParameter before any field is read.
        /// </summary>
        public override sw_revisions_base MapToEntityObject(DtoBase dataObject)
        {
            DtoDatastore dtoDatastore = dataObject as DtoDatastore;
            if (dtoDatastore == null)
            {
                throw new SwClusterServiceException_InvalidParameter("Supplied dataObject has wrong type.");
            }
            return new sw_datastore_revisions
            {
                Name = dtoDatastore.Name,
                Description = dtoDatastore.Description,
                Size = dtoDatastore.Size,
                Status = dtoDatastore.Status,
                StatusDescription = dtoDatastore.StatusDescription,
                CapabilityProfiles = ObjectSerializer<List<String>>.ToXElement(dtoDatastore.CapabilityProfiles).ToString(System.Xml.Linq.SaveOptions.DisableFormatting),
                StorageNodeProfiles = ObjectSerializer<List<String>>.ToXElement(dtoDatastore.StorageNodeProfiles).ToString(System.Xml.Linq.SaveOptions.DisableFormatting),
            };
        }

        /// <summary>
        /// Uses the same type guard as the write side, and also needs entityObject.Object to be
        /// loaded, because Uid is read from its Guid.
        /// </summary>
        public override DtoBase MapToDataObject(sw_revisions_base entityObject)
        {
            sw_datastore_revisions swDatastore = entityObject as sw_datastore_revisions;
            if (swDatastore == null)
            {
                throw new SwClusterServiceException_InvalidParameter("Supplied entityObject has wrong type.");
            }
            return new DtoDatastore
            {
                Uid = swDatastore.Object.Guid,
                Name = swDatastore.Name,
                Revision = swDatastore.Id,
                Description = swDatastore.Description,
                Size = swDatastore.Size,
                Status = swDatastore.Status,
                StatusDescription = swDatastore.StatusDescription,
                CapabilityProfiles = ObjectSerializer<List<String>>.FromXml(swDatastore.CapabilityProfiles),
                StorageNodeProfiles = ObjectSerializer<List<String>>.FromXml(swDatastore.StorageNodeProfiles),
            };
        }
    }

}
