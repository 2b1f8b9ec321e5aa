using System;
using MiveRel.DTO;

namespace MiveRel.VirtualVolumes.Security.Authentication
{
	/// <summary>
	/// Authentication data of the incoming connection.
	/// </summary>
	public sealed class AuthenticationData : IAuthenticationData
	{
		#region Private members

		private readonly DtoAuthenticationData _authData;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor for no authentication data
		/// </summary>
		public AuthenticationData()
		{
			// The type is set to None explicitly.
			_authData = new DtoAuthenticationData {AuthenticationType = EAuthenticationType.None};
		}

		/// <summary>
		/// Constructor for copy constructing from old instances
		/// </summary>
		/// <param name="copyInstance">instance to copy authentication data from</param>
		public AuthenticationData(AuthenticationData copyInstance)
		{
			if (copyInstance == null)
			{
				// A null source leaves AuthenticationType at the DTO default instead of setting
				// None.
				_authData = new DtoAuthenticationData();
				return;
			}
			// This wraps a new DTO built from the source's DTO, not the source's DTO instance.
			_authData = new DtoAuthenticationData(copyInstance._authData);
		}

		/// <summary>
		/// Authentication data initialization for built-in VMWare authentication
		/// </summary>
		/// <param name="login">user login</param>
		/// <param name="password">user password</param>
		public AuthenticationData(String login, String password)
		{
			_authData = new DtoAuthenticationData
				{
					AuthenticationType = EAuthenticationType.BuiltInVmwareChap,
					Login = login,
					Password = password
				};
		}

		/// <summary>
		/// Authentication data initialization for CHAP/MCHAP authentication
		/// </summary>
		/// <param name="chapLogin">CHAP login</param>
		/// <param name="chapPassword">CHAP password</param>
		/// <param name="mutualChapLogin">Mutual CHAP login</param>
		/// <param name="mutualChapPassword">Mutual CHAP password</param>
		public AuthenticationData(String chapLogin, String chapPassword, String mutualChapLogin, String mutualChapPassword)
		{
			_authData = new DtoAuthenticationData();
			// If either CHAP value is missing, the type is None and none of the four values are
			// stored.
			if (String.IsNullOrEmpty(chapLogin) || String.IsNullOrEmpty(chapPassword))
			{
				_authData.AuthenticationType = EAuthenticationType.None;
				return;
			}

			if (!String.IsNullOrEmpty(mutualChapLogin))
			{
				// A mutual login without a password falls back to OneWayChap. A mutual password
				// without a login is also one-way.
				_authData.AuthenticationType = String.IsNullOrEmpty(mutualChapPassword) ? EAuthenticationType.OneWayChap : EAuthenticationType.MutualChap;
			}
			else
			{
				_authData.AuthenticationType = EAuthenticationType.OneWayChap;
			}
			_authData.ChapLogin = chapLogin;
			_authData.ChapPassword = chapPassword;

			// Mutual values are kept only for MutualChap. For example, ("a", "b", "c", "") gives
			// OneWayChap, and MChapName stays unset.
			if (_authData.AuthenticationType != EAuthenticationType.MutualChap)
			{
				return;
			}
			_authData.MChapName = mutualChapLogin;
			_authData.MChapSecret = mutualChapPassword;
		}

		public AuthenticationData(DtoAuthenticationData dtoAuthData)
		{
			// A null argument gives a default DTO. The `as` cast yields null if Clone returns
			// another type.
			_authData = dtoAuthData != null ? (dtoAuthData.Clone() as DtoAuthenticationData) : new DtoAuthenticationData();
		}

		#endregion

		#region IAuthenticationData Members

		/// <summary>
		/// Login for BuiltInVmwareChap authentication type
		/// </summary>
		public String Login
		{
			get
			{
				return _authData.Login;
			}
		}

		/// <summary>
		/// Password for BuiltInVmwareChap authentication type
		/// </summary>
		public String Password
		{
			get
			{
				return _authData.Password;
			}
		}

		/// <summary>
		/// Login for external CHAP authentication type
		/// </summary>
		public String ChapLogin
		{
			get
			{
				return _authData.ChapLogin;
			}
		}

		/// <summary>
		/// Password for external CHAP authentication type
		/// </summary>
		public String ChapPassword
		{
			get
			{
				return _authData.ChapPassword;
			}
		}

		/// <summary>
		/// Inverse login for external MCHAP authentication type
		/// </summary>
		public String MutualChapName
		{
			get
			{
				return _authData.MChapName;
			}
		}

		/// <summary>
		/// Inverse Password for external MCHAP authentication type
		/// </summary>
		public String MutualChapPassword
		{
			get
			{
				return _authData.MChapSecret;
			}
		}

		/// <summary>
		/// Authentication type
		/// </summary>
		public EAuthenticationType AuthenticationType
		{
			get
			{
				return _authData.AuthenticationType;
			}
		}
		#endregion

		#region Internal dependees

		internal DtoAuthenticationData GetDtoObject()
		{
			// Each call returns a new DTO, never the internal instance.
			return new DtoAuthenticationData(_authData);
		}
		#endregion
	}
}
