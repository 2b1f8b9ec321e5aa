/*
 * Data contract for a cluster record: name, login, password and description on top of the DtoBase
 * Uid and revision.
 */
using System.Runtime.Serialization;

namespace MiveRel.DTO
{
    [DataContract]
    [System.Serializable]
    public class SwClusterData : DtoBase
    {
        [DataMember] public string                  Name;
        [DataMember] public string                  Login;
        [DataMember] public string                  Password;
        [DataMember] public string                  Description;
    }
}
