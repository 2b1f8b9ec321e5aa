/*
 * Stores virtual volumes as sw_volumes_revisions rows and refuses to add one whose datastore
 * reference fails the existence check. Add performs that check before calling AddOrUpdate. The two
 * mapping methods copy scalar fields directly and keep the device list and the storage node
 * profile list as XML strings built with ObjectSerializer.
 */
using System;
using System.Collections.Generic;
using MiveRel.ClusterService.DAL.Model;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using MiveRel.Utils;

namespace MiveRel.ClusterService.DAL.Mappers {
    public class ClusterVolume : DalMapper<DtoVirtualVolume, sw_volumes_revisions> {
        #region Interface

        public override void Add(DtoVirtualVolume entityData) {
            // The datastore uid is checked with typeof(DtoDatastore) as the expected type before
            // anything is written. A failed check throws ArgumentException naming entityData.
            if (!IsObjectExists(entityData.DatastoreUid, typeof(DtoDatastore))) {
                throw new ArgumentException("Supplied object references to not existing datastore.", "entityData");
            }

            AddOrUpdate(entityData, false);
        }

        #endregion

        #region Static Methods

        public override sw_revisions_base MapToEntityObject(DtoBase dataObject) {
            var dataObjectAsVolume = (dataObject as DtoVirtualVolume);
            // A null argument and a wrong DTO type both leave the cast null and raise the same
            // exception.
            if (dataObjectAsVolume == null) {
                throw new SwClusterServiceException_InvalidParameter("Supplied dataObject has wrong type.");                
            }

            // Devices and StorageNodeProfiles are string lists kept as XML text. Uid and Revision
            // are not part of the row.
            return new sw_volumes_revisions() {
                Name = dataObjectAsVolume.Name,
                SerialId = dataObjectAsVolume.SerialId,
                Size = dataObjectAsVolume.Size,
                Status = dataObjectAsVolume.Status,
                StatusDescription = dataObjectAsVolume.StatusDescription,
                DatastoreUid = dataObjectAsVolume.DatastoreUid,
                Devices = ObjectSerializer<List<string>>.ToXElement(dataObjectAsVolume.Devices).ToString(),
                StorageNodeProfiles = ObjectSerializer<List<string>>.ToXElement(dataObjectAsVolume.StorageNodeProfiles).ToString(),
                CapabilityProfileUid = dataObjectAsVolume.CapabilityProfileUid
            };
        }

        public override DtoBase MapToDataObject(sw_revisions_base entityObject) {
            var entityObjectAsVolume = (entityObject as sw_volumes_revisions);
            if (entityObjectAsVolume == null) {
                throw new SwClusterServiceException_InvalidParameter("Supplied entityObject has wrong type.");                
            }

            // Revision comes from the row's Id and Uid from its owning object's Guid. The two XML
            // columns are parsed back into string lists with FromXml.
            return new DtoVirtualVolume() {
                Uid = entityObjectAsVolume.Object.Guid,
                Name = entityObjectAsVolume.Name,
                SerialId = entityObjectAsVolume.SerialId,
                Size = entityObjectAsVolume.Size,
                Revision = entityObjectAsVolume.Id,
                Status = entityObjectAsVolume.Status,
                StatusDescription = entityObjectAsVolume.StatusDescription,
                DatastoreUid = entityObjectAsVolume.DatastoreUid,
                Devices = ObjectSerializer<List<string>>.FromXml(entityObjectAsVolume.Devices),
                StorageNodeProfiles = ObjectSerializer<List<string>>.FromXml(entityObjectAsVolume.StorageNodeProfiles),
                CapabilityProfileUid = entityObjectAsVolume.CapabilityProfileUid
            };
        }

        #endregion
    }
}
