/*
 * Node credentials: login and password, CHAP and mutual CHAP pairs, and the authentication type
 * that applies.
 */
using MiveRel.DTO;

namespace MiveRel.VirtualVolumes.Security.Authentication
{
    public interface IAuthenticationData
    {
        string Login { get; }
        string Password { get; }
        string ChapLogin { get; }
        string ChapPassword { get; }
        string MutualChapName { get; }
        string MutualChapPassword { get; }
        EAuthenticationType AuthenticationType { get; }

    }
}
