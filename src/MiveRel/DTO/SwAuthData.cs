/*
 * Data contract for the login and password a client sends to the cluster.
 */
using System.Runtime.Serialization;

namespace MiveRel.DTO
{
    /// <summary>
    /// Credentials a client presents to the cluster.
    /// </summary>
    [DataContract]
    [System.Serializable]
    public class SwAuthData
    {
        public enum SwAuthType
        {
            Login
        }

        [DataMember] public SwAuthType              AuthType;
        [DataMember] public string                  Login;
        [DataMember] public string                  Password;

        /// <summary>
        /// Login is the only SwAuthType value, so every instance built here is a login and password
        /// pair.
        /// </summary>
        public SwAuthData(string login, string password)
        {
            AuthType = SwAuthType.Login;
            Login = login;
            Password = password;
        }
    }
}
