/*
 * Constraint listing the discrete values a property may take. Instances come from the static
 * factories: a string list, an object list, or every member of an enum type. GetDtoObject copies
 * the values, turning enum members into their names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.VirtualVolumes.Capabilities.Properties.Types
{
    public class DiscreteSetType: ICapabilityPropertyConstraint
    {
        public readonly IReadOnlyList<object> Values;

        internal DiscreteSetType()
        {   
        }


        private DiscreteSetType(IReadOnlyList<object> values )
            :this()
        {
            // The list is stored as given, not copied; a List<string> fits because IReadOnlyList
            // is covariant.
            Values = values;
        }

        public ECapabilityPropertyConstraintType ConstraintType
        {
            get { return ECapabilityPropertyConstraintType.DiscreteSet; }
        }

        public object GetDtoObject()
        {
            var result = new DtoDiscreteSetType();

            result.Values = Values.Select(
                value =>
                {
                    if (value.GetType().IsEnum)
                    {
                        return value.ToString();
                    }

                    return value;
                }).ToList();

            return result;
        }

        public static DiscreteSetType CreateDiscreteSetStringsInstance(List<string> values)
        {
            return new DiscreteSetType(values);
        }

        public static DiscreteSetType CreateDiscreteSetEnumInstance(Enum enumType)
        {
            // Only the argument's type matters: passing any member, such as EDriveType.Ssd, yields
            // all four EDriveType values.
            return new DiscreteSetType(Enum.GetValues(enumType.GetType()).Cast<object>().ToList());
        }

        public static DiscreteSetType CreateDiscreteSetInstance(List<object> values)
        {
            return new DiscreteSetType(values);
        }
    }
}
