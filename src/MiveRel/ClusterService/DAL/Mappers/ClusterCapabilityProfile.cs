/*
 * Converts capability profiles between DtoCapabilityProfile and sw_capability_profiles_revisions
 * rows, and keeps the capability list as one XML string column. Writing copies only Name,
 * Description and the serialized Capabilities. Reading also fills Uid from the owning sw_objects
 * row's Guid and Revision from the row's own Id, so those two come from the stored row rather than
 * from the DTO.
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
    /// Mapper Dto.VirtualVolume.DtoCapabilityProfile to sw_capability_profiles_revisions from ClusterService database.
    /// </summary>
    public class ClusterCapabilityProfile : DalMapper<DtoCapabilityProfile, sw_capability_profiles_revisions>
    {
        /// <summary>
        /// A null argument also fails the as-cast, so it raises the same wrong-type exception as a
        /// DTO of another class.
        /// </summary>
        public override sw_revisions_base MapToEntityObject(DtoBase dataObject)
        {
            DtoCapabilityProfile dtoCapabilityProfile = dataObject as DtoCapabilityProfile;
            if (dtoCapabilityProfile == null)
            {
                throw new SwClusterServiceException_InvalidParameter("Supplied dataObject has wrong type.");
            }
            // DisableFormatting writes the XML without indentation whitespace, so the column holds
            // it on one line.
            return new sw_capability_profiles_revisions
            { 
                Name = dtoCapabilityProfile.Name, 
                Description = dtoCapabilityProfile.Description,
                Capabilities = ObjectSerializer<List<DtoCapability>>.ToXElement(dtoCapabilityProfile.Capabilities).ToString(System.Xml.Linq.SaveOptions.DisableFormatting),
            };
        }

        public override DtoBase MapToDataObject(sw_revisions_base entityObject)
        {
            sw_capability_profiles_revisions swCapabilityProfileRevision = entityObject as sw_capability_profiles_revisions;
            if (swCapabilityProfileRevision == null)
            {
                throw new SwClusterServiceException_InvalidParameter("Supplied entityObject has wrong type.");
            }
            // Object must already be set on the revision, or reading its Guid throws
            // NullReferenceException.
            return new DtoCapabilityProfile
            { 
                Uid = swCapabilityProfileRevision.Object.Guid,
                Name = swCapabilityProfileRevision.Name, 
                Revision = swCapabilityProfileRevision.Id, 
                Description = swCapabilityProfileRevision.Description,
                Capabilities = ObjectSerializer<List<DtoCapability>>.FromXml(swCapabilityProfileRevision.Capabilities), 
            };
        }
    }
}
