/*
 * Data contract for a virtual volume: its name, serial id and size, the datastore and capability
 * profile it refers to by Uid, and its devices and storage node profiles.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MiveRel.DTO.VirtualVolume
{
    [DataContract]
    [System.Serializable]
    public class DtoVirtualVolume : DtoBase
    {
        [DataMember] public string                  Name = "";
        [DataMember] public string                  SerialId;
        [DataMember] public long                    Size;
        [DataMember] public string                  DatastoreUid;
        [DataMember] public List<string>            Devices;
        [DataMember] public List<string>            StorageNodeProfiles;
        [DataMember] public string                  CapabilityProfileUid;
    }
}
