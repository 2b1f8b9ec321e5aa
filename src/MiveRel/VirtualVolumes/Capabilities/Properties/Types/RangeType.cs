/*
 * Constraint that bounds a property between a minimum and a maximum, both stored boxed so they
 * keep their type: long, char or ulong.
 */
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.VirtualVolumes.Capabilities.Properties.Types
{
    public class RangeType: ICapabilityPropertyConstraint
    {
        public readonly object Min;

        public readonly object Max;

        internal RangeType( object minValue, object maxValue )
        {
            Min = minValue;
            Max = maxValue;
        }

        public ECapabilityPropertyConstraintType ConstraintType
        {
            get { return ECapabilityPropertyConstraintType.Range;}
        }

        public object GetDtoObject()
        {
            var result = new DtoRangeType();
            // The bounds go into the transfer object as the same boxed objects.
            result.Min = Min;
            result.Max = Max;

            return result;
        }

        /// <summary>
        /// maxValue defaults to 0, so CreateNumberRangeInstance(10) yields Min 10 and Max 0; the
        /// order of the bounds is not checked.
        /// </summary>
        public static RangeType CreateNumberRangeInstance( long minValue, long maxValue = 0 )
        {
            return new RangeType(minValue,maxValue);
        }

        public static RangeType CreateCharRangeInstance( char minValue, char maxValue )
        {
            return new RangeType(minValue, maxValue);
        }

        public static RangeType CreateLargeNumberRangeInstance(ulong minValue, ulong maxValue = 0)
        {
            return new RangeType(minValue, maxValue);
        }
    }
}
