using MiveRel.DTO;

namespace MiveRel.ClusterService.Common
{
    /// <summary>
    /// A plug-in the cluster service starts with a handle to itself.
    /// </summary>
    public interface ISwClusterPlugin
    {
        DtoStatus Initialize(ISwClusterService clusterService);

        bool IsClusterServiceInitialized();
    }
}
