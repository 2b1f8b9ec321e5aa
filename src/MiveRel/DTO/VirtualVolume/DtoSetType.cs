/*
 * Same shape as DtoDiscreteSetType: an untyped value list that starts empty.
 */
namespace MiveRel.DTO.VirtualVolume
{
    using System.Collections.Generic;

    public class DtoSetType
    {
        public List<object> Values = new List<object>();
    }
}
