/*
 * Exception family of the cluster service: one base type carrying only a message, and one subclass
 * per failure kind, so callers can catch a single kind or all of them through the base type.
 */
using System;

namespace MiveRel.ClusterService
{
    public class SwClusterServiceException : Exception
    {
        public SwClusterServiceException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Raised for a parameter the service rejects; the subclasses below add no members, and their
    /// type alone tells the kinds apart.
    /// </summary>
    public class SwClusterServiceException_InvalidParameter : SwClusterServiceException
    {
        public SwClusterServiceException_InvalidParameter(string message) : base(message)
        {
        }
    }

    public class SwClusterServiceException_EntityNotFound : SwClusterServiceException
    {
        public SwClusterServiceException_EntityNotFound(string message) : base(message)
        {
        }
    }

    public class SwClusterServiceException_EntityAlreadyExists : SwClusterServiceException
    {
        public SwClusterServiceException_EntityAlreadyExists(string message) : base(message)
        {
        }
    }

    public class SwClusterServiceException_ClusterEntryNotFound : SwClusterServiceException
    {
        public SwClusterServiceException_ClusterEntryNotFound(string message) : base(message)
        {
        }
    }

    public class SwClusterServiceException_ObjectNotValid : SwClusterServiceException
    {
        public SwClusterServiceException_ObjectNotValid(string message) : base(message)
        {
        }
    }
}
