using System.Runtime.Serialization;

namespace MiveRel.DTO
{
    /// <summary>
    /// A name and value pair. Two parameters are equal when both name and value are equal.
    /// </summary>
    [DataContract]
    [System.Serializable]
    public class DtoParameter
    {
        [DataMember] public string                  Name;
        [DataMember] public string                  Value;

        public override bool Equals(object obj)
        {
            DtoParameter other = obj as DtoParameter;
            return other != null && Name == other.Name && Value == other.Value;
        }

        public override int GetHashCode()
        {
            return (Name ?? "").GetHashCode() ^ (Value ?? "").GetHashCode();
        }
    }
}
