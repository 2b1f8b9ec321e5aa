/*
 * A named property value, built on Parameter, that converts to transfer form: strings, bools, ints
 * and longs pass through unchanged, and any other value goes by its runtime type to a converter
 * for the set, discrete-set or range transfer object.
 */
using System;
using System.Linq;
using MiveRel.DTO.VirtualVolume;
using MiveRel.VirtualVolumes.Capabilities.Properties.Types;
using MiveRel.VirtualVolumes.Common.Parameters;

namespace MiveRel.VirtualVolumes.Capabilities.Properties
{
    public class CapabilityProperty: Parameter
    {
        /// <summary>
        /// The identifier is the parameter name as text.
        /// </summary>
        public string Uid { get {return Name.ToString();} }
        public CapabilityProperty(string propertyUid, object propertyValue ):base(propertyUid, propertyValue)
        {
        }

        public virtual DtoCapabilityProperty GetDtoObject()
        {
            return new DtoCapabilityProperty()
            {
                Name = Name.ToString(),
                Value = GetDtoObjectOfCapabilityPropertyValue(Value)
            };
        }

        public static dynamic GetDtoObjectOfCapabilityPropertyValue(dynamic value)
        {
            // Only these four exact types pass through; a short or a double fails these checks and
            // ends in NotSupportedException.
            if ((value is string) || (value is bool) || (value is int) ||(value is long))
            {
                return value;
            }
            // The value is dynamic, so the overload is picked at run time from its actual type: a
            // RangeType picks the range overload, and a type with no overload of its own, such as
            // an enum, lands in the object overload.
            return GetDtoObjectOfCapabilityPropertyValueSpecific(value);
        }

        private static object GetDtoObjectOfCapabilityPropertyValueSpecific( SetType value )
        {
            var result = new DtoSetType();

            result.Values = value.Values.ToList();

            return result;
        }

        private static object GetDtoObjectOfCapabilityPropertyValueSpecific(DiscreteSetType value)
        {
            var result = new DtoDiscreteSetType();

            result.Values = value.Values.ToList();

            return result;
        }

        private static object GetDtoObjectOfCapabilityPropertyValueSpecific( RangeType value )
        {
            var result = new DtoRangeType();

            result.Min = value.Min;
            result.Max = value.Max;

            return result;
        }

        /// <summary>
        /// Overload for any type with no specific overload: enum values are sent by name, any
        /// other type throws NotSupportedException.
        /// </summary>
        private static object GetDtoObjectOfCapabilityPropertyValueSpecific( object value )
        {
            if (value is Enum)
            {
                return value.ToString();
            }
            throw new NotSupportedException("Type is not supported");
        }
    }
}
