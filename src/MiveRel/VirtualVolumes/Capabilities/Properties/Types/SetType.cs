/*
 * Constraint holding a set of allowed values, built from an object list or from every member of an
 * enum type; GetDtoObject turns enum members into their names and passes other values unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.VirtualVolumes.Capabilities.Properties.Types
{
    public class SetType: ICapabilityPropertyConstraint
    {
        public readonly IReadOnlyList<object> Values;

        /// <summary>
        /// Private, so instances come only from the factories below; the given list is stored, not
        /// copied.
        /// </summary>
        private SetType(IReadOnlyList<object> values )
            
        {
            Values = values;
        }

        public ECapabilityPropertyConstraintType ConstraintType
        {
            get { return ECapabilityPropertyConstraintType.Set; }
        }

        public object GetDtoObject()
        {
            var result = new DtoSetType();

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


        /// <summary>
        /// Declared without static, so it can only be called on an existing SetType; it wraps the
        /// string list in a new SetType.
        /// </summary>
        internal SetType CreateSetInstance(List<string> stringValues)
        {
            return new SetType( stringValues);
        }

        public static SetType CreateSetEnumInstance(Enum enumType)
        {
            return new SetType(Enum.GetValues(enumType.GetType()).Cast<object>().ToList());
        }

        public static SetType CreateSetInstance(List<object> values)
        {
            return new SetType(values);
        }
    }
}
