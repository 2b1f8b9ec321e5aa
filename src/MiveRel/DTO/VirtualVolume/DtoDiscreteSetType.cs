/*
 * Wraps an untyped value list that starts empty rather than null.
 */
using System.Collections.Generic;
namespace MiveRel.DTO.VirtualVolume
{
    public class DtoDiscreteSetType
    {
        public List<object> Values = new List<object>();
    }
}
