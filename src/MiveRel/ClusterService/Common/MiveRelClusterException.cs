using System;
using MiveRel.DTO;

namespace MiveRel.ClusterService.Common
{
    /// <summary>
    /// A cluster operation that ended with a failed status.
    /// </summary>
    public class MiveRelClusterException : Exception
    {
        public DtoStatus Status { get; private set; }

        public MiveRelClusterException(DtoStatus status)
            : base(DtoStatus.FormatStatusMessage(status))
        {
            Status = status;
        }
    }
}
