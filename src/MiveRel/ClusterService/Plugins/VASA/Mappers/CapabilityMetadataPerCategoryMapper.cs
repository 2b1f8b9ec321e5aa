/*
 * Builds the per-category capability metadata published in the capability schema. Each capability
 * descriptor becomes one category that holds exactly one capability, and that capability's
 * property metadata comes from the descriptor's property descriptors. For each property, the
 * constraint type drives four helpers side by side: allowed values, default value, requirements
 * type hint and type info. One enum value therefore decides all four shapes. Every helper is a
 * switch over ECapabilityPropertyConstraintType and throws ArgumentOutOfRangeException for a value
 * other than None, DiscreteSet, Set or Range.
 */
using System;
using System.Collections.Generic;
using MiveRel.ClusterService.Plugins.VASA.Types20;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.ClusterService.Plugins.VASA.Mappers
{
    public class CapabilityMetadataPerCategoryMapper
    {
        /// <summary>
        /// CapabilitySchemaMapper calls this for each descriptor it keeps. The result's category is
        /// the descriptor's FriendlyName, while ids and message keys use its Uid.
        /// </summary>
        public static CapabilityMetadataPerCategory DtoToCapabilityMetadataPerCategory(
            DtoCapabilityDescriptor capabilityDescriptor)
        {
            // Properties keep the order of the descriptor's property list. Ids are lower-cased, as
            // in the capability instances of the profiles.
            var propertyMetadataList = new List<PropertyMetadata>();
            // A descriptor with no property descriptors yields a capability with an empty
            // propertyMetadata array.
            foreach (var capabilityProperty in capabilityDescriptor.PropertyDescriptors)
            {
                // Summary keys and labels use the property Uid in its original case, while id is
                // lower-cased. A Uid of "MaxSize" gives id "maxsize" but a key ending in
                // ".MaxSize". The key and messageCatalogKeyPrefix are the same string.
                propertyMetadataList.Add
                    (
                     new PropertyMetadata
                         {
                             allowedValue = ParseAllowedValue(capabilityProperty.ConstraintType, capabilityProperty.AllowedValues),
                             defaultValue = ParseDefaultValue(capabilityProperty.ConstraintType, capabilityProperty.DefaultValue),
                             hint = capabilityProperty.Hint,
                             id = capabilityProperty.Uid.ToLower(),
                             mandatory = capabilityProperty.IsManadatory,
                             requirementsTypeHint = ParseRequirementsTypeHint(capabilityProperty.ConstraintType),
                             summary = new ExtendedElementDescription
                                           {
                                               key = "com.miverel.vsan.vasaprovider.capabilityMetadata.summary." + capabilityProperty.Uid,
                                               label = capabilityProperty.Uid,
                                               messageCatalogKeyPrefix = "com.miverel.vsan.vasaprovider.capabilityMetadata.summary." + capabilityProperty.Uid,
                                               summary = capabilityProperty.Description
                                           },
                             type = ParseTypeInfo(capabilityProperty.ConstraintType, capabilityProperty.ValueType)
                         }
                    );
            }

            var capabilityMetadataPerCategory = new CapabilityMetadataPerCategory
                                                    {
                                                        capabilityMetadata = new[]
                                                                                 {
                                                                                     new CapabilityMetadata
                                                                                         {
                                                                                             // Each category carries exactly one capability,
                                                                                             // wrapped in a one-element array.
                                                                                             // allowMultipleConstraints, hint and mandatory are
                                                                                             // fixed here and are not read from the descriptor.
                                                                                             // The capability id uses the lower-cased Uid and the
                                                                                             // namespace that CapabilityInstanceMapper also uses,
                                                                                             // so a profile capability with the same Uid gets the
                                                                                             // same id.
                                                                                             allowMultipleConstraints
                                                                                                 = false,
                                                                                             capabilityId
                                                                                                 =
                                                                                                 new CapabilityId
                                                                                                     {
                                                                                                         id =
                                                                                                             capabilityDescriptor
                                                                                                             .Uid.ToLower(),
                                                                                                         @namespace
                                                                                                             =
                                                                                                             "com.miverel.vsan.vasaprovider"
                                                                                                     },
                                                                                             hint = true,
                                                                                             mandatory = false,
                                                                                             propertyMetadata
                                                                                                 =
                                                                                                 propertyMetadataList.
                                                                                                 ToArray(),
                                                                                             summary
                                                                                                 =
                                                                                                 new ExtendedElementDescription
                                                                                                     {
                                                                                                         key =
                                                                                                             "com.miverel.vsan.vasaprovider.capabilityMetadata.summary." +
                                                                                                                                        capabilityDescriptor.Uid,
                                                                                                 label = capabilityDescriptor.Uid,
                                                                                                         messageCatalogKeyPrefix = "com.miverel.vsan.vasaprovider.capabilityMetadata.summary."+capabilityDescriptor.Uid,
                                                                                                         summary
                                                                                                             =
                                                                                                             capabilityDescriptor.
                                                                                                             Description
                                                                                                     }
                                                                                         }
                                                                                 },
                                                        category = capabilityDescriptor.FriendlyName
                                                    };

            return capabilityMetadataPerCategory;
        }

        /// <summary>
        /// Converts the descriptor's allowed values into the single-element array the metadata
        /// expects. Only the first entry of allowedValues is read and the rest are ignored. None
        /// yields null.
        /// </summary>
        private static Object[] ParseAllowedValue(ECapabilityPropertyConstraintType constraintType,
                                                List<Object> allowedValues)
        {
            switch (constraintType)
            {
                case ECapabilityPropertyConstraintType.None:
                    return null;
                // DiscreteSet and Set both produce a DiscreteSet object. The two kinds differ only
                // in requirementsTypeHint and in the genericTypeName chosen by ParseTypeInfo.
                case ECapabilityPropertyConstraintType.DiscreteSet:
                    var dtoDiscreteSetType = allowedValues[0] as DtoDiscreteSetType;
                    // If the first entry is not the DTO type matching the constraint kind, the as
                    // cast gives null. The property is then published without allowed values
                    // instead of failing.
                    if (dtoDiscreteSetType == null)
                        return null;
                    return new Object[]
                               {
                                   new DiscreteSet {values = dtoDiscreteSetType.Values.ToArray()}
                               };
                case ECapabilityPropertyConstraintType.Set:
                    // Set reads a DtoSetType, not a DtoDiscreteSetType. A first entry of the other
                    // set type makes this case return null.
                    var dtoSetType = allowedValues[0] as DtoSetType;
                    if (dtoSetType == null)
                        return null;
                    return new Object[]
                               {
                                   new DiscreteSet {values = dtoSetType.Values.ToArray()}
                               };
                // A range is copied as its Min and Max, so a DtoRangeType of 1..10 becomes a Range
                // with min 1 and max 10.
                case ECapabilityPropertyConstraintType.Range:
                    var dtoRangeType = allowedValues[0] as DtoRangeType;
                    if (dtoRangeType == null)
                        return null;
                    return new Object[]
                               {
                                   new Range {min = dtoRangeType.Min, max = dtoRangeType.Max}
                               };
                default:
                    throw new ArgumentOutOfRangeException("constraintType", constraintType, null);
            }
        }

        /// <summary>
        /// Converts the default to the shape matching the constraint type. For None the default is
        /// dropped and null is returned, whatever the descriptor holds.
        /// </summary>
        private static object ParseDefaultValue(ECapabilityPropertyConstraintType constraintType, object defaultValue)
        {
            switch (constraintType)
            {
                case ECapabilityPropertyConstraintType.None:
                    return null;
                case ECapabilityPropertyConstraintType.DiscreteSet:
                case ECapabilityPropertyConstraintType.Set:
                    // Enum defaults are sent by name, so an enum member Fast becomes the string
                    // "Fast". Any other value passes through unchanged.
                    if (defaultValue.GetType().IsEnum)
                        return defaultValue.ToString();
                    return defaultValue;
                case ECapabilityPropertyConstraintType.Range:
                    var dtoRangeType = defaultValue as DtoRangeType;
                    // A Range property whose default is not a DtoRangeType, such as a plain
                    // number, keeps that raw value as its default.
                    if (dtoRangeType == null)
                        return defaultValue;

                    return new Range {min = dtoRangeType.Min, max = dtoRangeType.Max};
                default:
                    throw new ArgumentOutOfRangeException("constraintType", constraintType, null);
            }
        }

        /// <summary>
        /// Only the two set kinds get a hint, and its string matches the genericTypeName that
        /// ParseTypeInfo uses for that kind. None and Range get an empty string, not null.
        /// </summary>
        private static string ParseRequirementsTypeHint(ECapabilityPropertyConstraintType constraintType)
        {
            switch (constraintType)
            {
                case ECapabilityPropertyConstraintType.None:
                    return "";
                case ECapabilityPropertyConstraintType.DiscreteSet:
                    return "VMW_DISCRETESET";
                case ECapabilityPropertyConstraintType.Range:
                    return "";
                case ECapabilityPropertyConstraintType.Set:
                    return "VMW_SET";
                default:
                    throw new ArgumentOutOfRangeException("constraintType", constraintType, null);
            }
        }

        /// <summary>
        /// Maps the short CLR type name of the property value to an XSD type name by exact,
        /// case-sensitive comparison with typeof(...).Name. "Boolean" gives XSD_BOOLEAN and "Int64"
        /// gives XSD_LONG. Any other text, including a full name like "System.Boolean", falls back
        /// to XSD_STRING.
        /// </summary>
        private static string ParseTypeName(string valueType)
        {
            if(valueType.Equals(typeof(Boolean).Name))
            {
                return "XSD_BOOLEAN";
            }else if(valueType.Equals(typeof(Int64).Name))
            {
                return "XSD_LONG";
            }
            return "XSD_STRING";
        }

        /// <summary>
        /// None yields a plain TypeInfo holding only the XSD name. Every other kind yields a
        /// GenericTypeInfo that also names the container shape, so a Range of "Int64" becomes
        /// typeName XSD_LONG with genericTypeName VMW_RANGE.
        /// </summary>
        private static TypeInfo ParseTypeInfo(ECapabilityPropertyConstraintType constraintType, string valueType)
        {
            switch (constraintType)
            {
                case ECapabilityPropertyConstraintType.None:
                    return new TypeInfo {typeName = ParseTypeName(valueType)};
                case ECapabilityPropertyConstraintType.DiscreteSet:
                    return new GenericTypeInfo {typeName = ParseTypeName(valueType), genericTypeName = "VMW_DISCRETESET"};
                case ECapabilityPropertyConstraintType.Range:
                    return new GenericTypeInfo {typeName = ParseTypeName(valueType), genericTypeName = "VMW_RANGE"};
                case ECapabilityPropertyConstraintType.Set:
                    return new GenericTypeInfo {typeName = ParseTypeName(valueType), genericTypeName = "VMW_SET"};
                default:
                    throw new ArgumentOutOfRangeException("constraintType", constraintType, null);
            }
        }
    }
}
