/*
 * Size and free space, as whole megabytes in int, for one object id.
 */
using MiveRel.DTO.VirtualVolume;

namespace MiveRel.VirtualVolumes
{
    public interface IResourceSpaceStats
    {
        string ObjectId { get; }

        int SizeMb { get; }

        int AvailSpaceMb { get; }

        DtoResourceSpaceStats  GetDtoObject();
    }
}
