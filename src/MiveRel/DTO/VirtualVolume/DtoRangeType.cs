namespace MiveRel.DTO.VirtualVolume
{
    public class DtoRangeType
    {
        /// <summary>
        /// Untyped bounds: long, ulong or char.
        /// </summary>
        public object Min;
        public object Max;
    }
}
