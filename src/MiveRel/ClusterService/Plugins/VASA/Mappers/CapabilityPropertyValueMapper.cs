/*
 * Converts a capability property value from the DTO into the form sent in a property instance.
 * Plain scalars pass through, while set and range DTOs become DiscreteSet or Range objects through
 * overloads chosen at run time.
 */
using System;
using MiveRel.ClusterService.Plugins.VASA.Types20;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.ClusterService.Plugins.VASA.Mappers
{
    public class CapabilityPropertyValueMapper
    {
        public static object DtoToCapabilityPropertyValue(object value)
        {
            if((value is string) || (value is Boolean) || (value is int) || (value is long))
            {
                return value;
            }

            // The dynamic cast picks the overload from the value's runtime type. Anything other
            // than the three DTO types, such as a double, lands in the object overload and throws
            // NotSupportedException.
            return DtoToCapabilityPropertyValueSpecific((dynamic)value);
        }

        public static object DtoToCapabilityPropertyValueSpecific(DtoSetType value)
        {

            return new DiscreteSet {values = value.Values.ToArray()};
        }
        public static object DtoToCapabilityPropertyValueSpecific(DtoDiscreteSetType value)
        {

             
            return  new DiscreteSet {values = value.Values.ToArray() };
        }
        public static object DtoToCapabilityPropertyValueSpecific(DtoRangeType value)
        {

            return new Range {min = value.Min, max = value.Max };

        }
        public static object DtoToCapabilityPropertyValueSpecific(Object value)
        {
            throw new NotSupportedException("Dto type is not supported");
        }
    }
}
