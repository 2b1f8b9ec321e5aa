// Stand-in for the SQL Server Compact engine of DALContext: an EF6 code-based configuration that
// adapts the served SQLite EF6 provider (System.Data.SQLite.EF6 1.0.115.5) to System.Data.SQLite 2.0.4.
// EF6 finds it by itself because it sits in the same assembly as DALContext.
using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.SQLite;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;

namespace MiveRel.ClusterService.DAL.SQLite
{
    /// <summary>
    /// Binds last_rows_affected() on every connection that opens and registers provider services
    /// that build the provider manifest without the call 2.0.4 removed.
    /// </summary>
    public class SQLiteDbConfiguration : DbConfiguration
    {
        public SQLiteDbConfiguration()
        {
            SQLiteConnection.Changed += (sender, e) =>
            {
                SQLiteConnection connection = sender as SQLiteConnection;
                if (e.EventType == SQLiteConnectionEventType.Opened && connection != null)
                {
                    LastRowsAffected.BindTo(connection);
                }
            };
            SetProviderServices("System.Data.SQLite", SQLiteProviderServicesFix.Instance);
        }
    }

    /// <summary>
    /// The provider's insert and update SQL calls last_rows_affected(), which only the old native
    /// library had; its value is SQLite's changes() of the same connection.
    /// </summary>
    public sealed class LastRowsAffected : SQLiteFunction
    {
        private static readonly SQLiteFunctionAttribute Attribute = new SQLiteFunctionAttribute("last_rows_affected", 0, FunctionType.Scalar);
        private readonly SQLiteConnection _connection;

        private LastRowsAffected(SQLiteConnection connection)
        {
            _connection = connection;
        }

        public override object Invoke(object[] args)
        {
            return (long)_connection.Changes;
        }

        public static void BindTo(SQLiteConnection connection)
        {
            connection.BindFunction(Attribute, new LastRowsAffected(connection));
        }
    }

    /// <summary>
    /// Hands every call on to the provider's own services, except the manifest: its constructor calls
    /// SQLiteConnection.ParseConnectionString(string, bool, bool), which 2.0.4 replaced with a public
    /// five-argument form; this builds the manifest the same way with the public form.
    /// </summary>
    internal sealed class SQLiteProviderServicesFix : DbProviderServices
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        private static readonly Assembly ProviderAssembly = typeof(System.Data.SQLite.EF6.SQLiteProviderFactory).Assembly;
        private static readonly Type InnerType = ProviderAssembly.GetType("System.Data.SQLite.EF6.SQLiteProviderServices", true);
        private static readonly Type ManifestType = ProviderAssembly.GetType("System.Data.SQLite.EF6.SQLiteProviderManifest", true);
        private static readonly DbProviderServices Inner = (DbProviderServices)InnerType.GetField("Instance", Private).GetValue(null);

        // Bound to the inner instance's protected overrides: its public wrappers would wrap errors twice.
        private static readonly Func<DbConnection, string> InnerManifestToken =
            Bind<Func<DbConnection, string>>("GetDbProviderManifestToken");
        private static readonly Func<DbProviderManifest, DbCommandTree, DbCommandDefinition> InnerCreateCommandDefinition =
            Bind<Func<DbProviderManifest, DbCommandTree, DbCommandDefinition>>("CreateDbCommandDefinition");

        public static readonly SQLiteProviderServicesFix Instance = new SQLiteProviderServicesFix();

        private static T Bind<T>(string name) where T : Delegate
        {
            Type[] parameterTypes = Array.ConvertAll(typeof(T).GetMethod("Invoke").GetParameters(), p => p.ParameterType);
            MethodInfo method = typeof(DbProviderServices).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null, parameterTypes, null);
            return (T)Delegate.CreateDelegate(typeof(T), Inner, method);
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return InnerManifestToken(connection);
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            return InnerCreateCommandDefinition(providerManifest, commandTree);
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            DbProviderManifest manifest = (DbProviderManifest)FormatterServices.GetUninitializedObject(ManifestType);
            XmlReader manifestXml = (XmlReader)ManifestType.GetMethod("GetProviderManifest", Private).Invoke(null, null);
            typeof(DbXmlEnabledProviderManifest).GetConstructor(Private, null, new[] { typeof(XmlReader) }, null).Invoke(manifest, new object[] { manifestXml });
            string token = (string)ManifestType.GetMethod("GetProviderManifestToken", Private).Invoke(null, new object[] { manifestToken });
            ManifestType.GetMethod("SetFromOptions", Private).Invoke(manifest, new object[] { SQLiteConnection.ParseConnectionString(null, token, false, true, false) });
            return manifest;
        }
    }
}
