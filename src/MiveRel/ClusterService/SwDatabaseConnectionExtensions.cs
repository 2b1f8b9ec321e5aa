/*
 * Rebuilds a DbContext's SQL connection string from an Entity Framework entry in the application
 * config, overriding only the non-empty values passed, and assigns it to the context's connection.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Core.EntityClient;
using System.Data.SqlClient;
using System.Configuration;

namespace MiveRel.ClusterService
{
	public static class SwDatabaseConnectionExtensions
	{
		public static void ChangeDatabase(
			this DbContext source,
			string initialCatalog = "",
			string dataSource = "",
			string userId = "",
			string password = "",
			bool integratedSecurity = true,
			string configConnectionStringName = "")
		{
			try
			{
                string configConnName = string.IsNullOrEmpty(configConnectionStringName) ? source.GetType().Name : configConnectionStringName;
                // The config entry, named after the context's runtime type unless a name is given,
                // must be an entity connection string; a missing entry throws here.
                SqlConnectionStringBuilder sqlBuilder =
					new SqlConnectionStringBuilder(new EntityConnectionStringBuilder(ConfigurationManager.ConnectionStrings[configConnName].ConnectionString).ProviderConnectionString);

				if (!string.IsNullOrEmpty(initialCatalog))
				{
					sqlBuilder.InitialCatalog = initialCatalog;
				}

				if (!string.IsNullOrEmpty(dataSource))
				{
					sqlBuilder.DataSource = dataSource;
				}

				if (!string.IsNullOrEmpty(userId))
				{
					sqlBuilder.UserID = userId;
				}

				if (!string.IsNullOrEmpty(password))
				{
					sqlBuilder.Password = password;
				}

				// Always applied, defaulting to true even when a user ID and password are passed.
				sqlBuilder.IntegratedSecurity = integratedSecurity;

				source.Database.Connection.ConnectionString = sqlBuilder.ConnectionString;
			}
			catch (Exception)
			{
				//something went wrong no changes applied to ConnectionString: the caller is told
				throw;
			}
		}
	}
}
