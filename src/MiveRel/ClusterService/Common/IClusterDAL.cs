namespace MiveRel.ClusterService.Common
{
    /// <summary>
    /// Marks the cluster's data access layer.
    /// </summary>
    public interface IClusterDAL
    {
    }
}
