/*
 * Data contract for the credentials of a storage node, with a member-by-member copy used by Clone.
 */
using System;
using System.Runtime.Serialization;

namespace MiveRel.DTO
{
    /// <summary>
    /// Credentials used to reach a storage node and its targets.
    /// </summary>
    [DataContract]
    [Serializable]
    public class DtoAuthenticationData : ICloneable
    {
        [DataMember] public EAuthenticationType     AuthenticationType;
        [DataMember] public string                  Login;
        [DataMember] public string                  Password;
        [DataMember] public string                  ChapLogin;
        [DataMember] public string                  ChapPassword;
        [DataMember] public string                  MChapName;
        [DataMember] public string                  MChapSecret;

        public DtoAuthenticationData()
        {
        }

        /// <summary>
        /// Copies all seven fields one by one; the strings are immutable, so no later change to one
        /// object shows in the other, and a null copy throws NullReferenceException.
        /// </summary>
        public DtoAuthenticationData(DtoAuthenticationData copy)
        {
            AuthenticationType = copy.AuthenticationType;
            Login = copy.Login;
            Password = copy.Password;
            ChapLogin = copy.ChapLogin;
            ChapPassword = copy.ChapPassword;
            MChapName = copy.MChapName;
            MChapSecret = copy.MChapSecret;
        }

        /// <summary>
        /// Returns a new DtoAuthenticationData built by the copy constructor, typed as object as
        /// ICloneable requires.
        /// </summary>
        public object Clone()
        {
            return new DtoAuthenticationData(this);
        }
    }
}
