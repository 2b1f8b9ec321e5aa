/*
 * Assembles the capability schema from a list of capability descriptors. Each descriptor becomes
 * one metadata category through CapabilityMetadataPerCategoryMapper, and the schema gets fixed
 * namespace and vendor information held in two static fields.
 */
using System.Collections.Generic;
using System.Linq;
using MiveRel.ClusterService.Plugins.VASA.Types20;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.ClusterService.Plugins.VASA.Mappers
{
    public class CapabilitySchemaMapper
    {
        /// <summary>
        /// Shared by every schema built. schemaId is derived from this namespace, so changing it
        /// also changes the schema id.
        /// </summary>
        private static readonly NamespaceInfo SpbmNamespaceInfo =
            new NamespaceInfo {@namespace = "com.miverel.vsan.vasaprovider", version = "1.0"};

        private static readonly VendorInfo SpbmVendorInfo =
            new VendorInfo
                {
                    info =
                        new ExtendedElementDescription
                            {
                                key = "com.miverel.vsan.vasaprovider.capabilityobjectschema.vendorInfo.info.vvol",
                                label = "MiveRel VVOL Defined Capabilities",
                                messageCatalogKeyPrefix = "com.miverel.vsan.vasaprovider.capabilityobjectschema.vendorInfo.info.vvol",
                                summary = "Capabilities defined by MiveRel - for details see the Storage Profiles 2.0 Specifications"
                            },
                    vendorUuid = "MiveRel"
                };
        /// <summary>
        /// Descriptors with exactly this Uid are left out of the schema. The comparison is ordinal
        /// and case-sensitive, so "SpaceEfficiency" would still be published.
        /// </summary>
        private const string UidOfVMwarePredefinedCapabilitySpaceEfficiency = "spaceEfficiency";
        /// <summary>
        /// The schemaId is "v8:schema:" followed by the namespace of SpbmNamespaceInfo and then
        /// ".cap.schema.v1".
        /// </summary>
        public static CapabilitySchema DtoToCapabilitySchema(List<DtoCapabilityDescriptor> capabilityDescriptors)
        {
            // Category order follows the input list with the excluded entry removed. An empty
            // list, or one holding only that entry, gives an empty category array.
            var capabilitySchema = new CapabilitySchema
                                       {
                                           capabilityMetadataPerCategory =
                                               capabilityDescriptors.Where(
                                                                           entry =>
                                                                           !entry.Uid.Equals(
                                                                                             UidOfVMwarePredefinedCapabilitySpaceEfficiency)).
                                               Select(CapabilityMetadataPerCategoryMapper.DtoToCapabilityMetadataPerCategory).ToArray
                                               (),
                                           namespaceInfo = SpbmNamespaceInfo,
                                           schemaId =
                                               "v8:schema:" + SpbmNamespaceInfo.@namespace + ".cap.schema.v1",
                                           vendorInfo = SpbmVendorInfo
                                       };

            return capabilitySchema;
        }
    }
}
