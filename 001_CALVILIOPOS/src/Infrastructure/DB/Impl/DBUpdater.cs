/*
 * Brings an existing database up to the mapped schema. Update reads the version stored in
 * DBVersion and compares it with SchemaVersion. It refuses a newer database, returns on an equal
 * one, and otherwise runs SchemaUpdate before storing the new version. Subclasses only supply
 * settings: StandardDBUpdater takes the stored settings with another connection string, and
 * MiniDBUpdater fixes Firebird. The report callback receives a localized progress message before
 * updating.
 */
using System;
using System.Data.Common;
using System.Linq;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.Configuration.Impl;
using CALVILIO.POS.Infrastructure.NHUtils;
using CALVILIO.POS.Persistence.Repositories;
using log4net;
using NHibernate.Tool.hbm2ddl;

namespace CALVILIO.POS.Infrastructure.DB.Impl
{
    /// <summary>
    /// Brings an existing database to the schema of the mappings (NHibernate's SchemaUpdate adds the
    /// missing tables, columns and keys). The DBVersion table records the schema version a database
    /// has; the current one is the version of the assembly that holds the mappings.
    /// </summary>
    public abstract class DBUpdater
    {
        private const string VERSION_TABLE = "DBVersion";

        /// <summary>
        /// Read once from the assembly version, for example 2.3.0.0. A mapping change reaches
        /// existing databases only when this version is raised, because Update skips equal
        /// versions.
        /// </summary>
        public static readonly Version SchemaVersion = typeof(NHEmailingRepository).Assembly.GetName().Version;

        private static readonly ILog log = LogManager.GetLogger(typeof(DBUpdater));

        private readonly HibernateSettings settings;
        private readonly Action<string> report;

        protected DBUpdater(HibernateSettings settings, Action<string> report)
        {
            this.settings = settings;
            this.report = report;
        }

        /// <summary>
        /// Changes the given instance and returns it, so it can be used inside a base constructor
        /// call.
        /// </summary>
        protected static HibernateSettings WithConnectionString(HibernateSettings settings, string connectionString)
        {
            settings.ConnectionString = connectionString;
            return settings;
        }

        public Version GetMaxMigrationVersion()
        {
            return SchemaVersion;
        }

        /// <summary>The schema version recorded in the database; 0.0 when it has none.</summary>
        public Version GetDBVersion()
        {
            // Each call opens and disposes its own connection.
            using (var connection = DBServer.Open(settings, settings.ConnectionString))
            {
                // A database without the version table counts as 0.0, so Update always treats it
                // as older.
                if (!HasVersionTable(connection))
                    return new Version(0, 0);
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "select Version from " + VERSION_TABLE;
                    var value = command.ExecuteScalar() as string;
                    return value == null ? new Version(0, 0) : new Version(value);
                }
            }
        }

        public void Update()
        {
            var dbVersion = GetDBVersion();
            var maxVersion = GetMaxMigrationVersion();
            // Stops an older application from altering a schema made by a newer one.
            if (dbVersion > maxVersion)
                throw new InvalidOperationException(string.Format("La base de datos tiene la versión {0}, posterior a la {1} de esta aplicación", dbVersion, maxVersion));
            if (dbVersion == maxVersion)
                return;

            log.InfoFormat("Actualizando la base de datos de la versión {0} a la {1}", dbVersion, maxVersion);
            report(Localize.Text(Msg.MSG_PREPARING_DATABASE));
            var schemaUpdate = new SchemaUpdate(settings.ToNHibernateConfiguration());
            // Each statement is logged at debug level, and true applies it to the database.
            schemaUpdate.Execute(s => log.Debug(s), true);
            // SchemaUpdate collects errors instead of throwing. The first becomes the inner
            // exception, and no version is stored, so the next Update tries again.
            if (schemaUpdate.Exceptions.Any())
                throw new InvalidOperationException("No se pudo actualizar el esquema de la base de datos", schemaUpdate.Exceptions.First());
            SetDBVersion(maxVersion);
        }

        internal void SetDBVersion(Version version)
        {
            using (var connection = DBServer.Open(settings, settings.ConnectionString))
            {
                // Creates the version table on first use.
                if (!HasVersionTable(connection))
                    Execute(connection, "create table " + VERSION_TABLE + " (Version varchar(30) not null)");
                // Deleting and then inserting keeps exactly one row, which GetDBVersion reads as
                // the current version.
                Execute(connection, "delete from " + VERSION_TABLE);
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "insert into " + VERSION_TABLE + " (Version) values (@version)";
                    var parameter = command.CreateParameter();
                    parameter.ParameterName = "@version";
                    parameter.Value = version.ToString();
                    command.Parameters.Add(parameter);
                    command.ExecuteNonQuery();
                }
            }
        }

        private static bool HasVersionTable(DbConnection connection)
        {
            // Uses the provider's table metadata and compares names ignoring case, since servers
            // may report DBVersion in another case.
            return connection.GetSchema("Tables").Rows.Cast<global::System.Data.DataRow>()
                .Any(row => string.Equals(row["TABLE_NAME"] as string, VERSION_TABLE, StringComparison.OrdinalIgnoreCase));
        }

        private static void Execute(DbConnection connection, string sql)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }
    }

    /// <summary>Updater of the full edition's database: driver and dialect come from the hibernate settings.</summary>
    public class StandardDBUpdater : DBUpdater
    {
        /// <summary>
        /// Loads the settings from the default settings file and then replaces only their
        /// connection string.
        /// </summary>
        public StandardDBUpdater(string connectionString, Action<string> report)
            : base(WithConnectionString(new HibernateSettingsStore().Load(), connectionString), report)
        {
        }

        /// <summary>
        /// Used by DBCreator with the settings already at hand.
        /// </summary>
        internal StandardDBUpdater(HibernateSettings settings, Action<string> report)
            : base(settings, report)
        {
        }
    }

    /// <summary>Updater of a Mini edition's Firebird database.</summary>
    public class MiniDBUpdater : DBUpdater
    {
        /// <summary>
        /// The object initializer runs after the HibernateSettings constructor, so
        /// ConnectionProvider keeps its default while the driver and dialect are set for Firebird.
        /// </summary>
        public MiniDBUpdater(string connectionString)
            : base(new HibernateSettings
                       {
                           DriverClass = "NHibernate.Driver.FirebirdClientDriver",
                           Dialect = "NHibernate.Dialect.FirebirdDialect",
                           ConnectionString = connectionString
                       }, s => { })
        {
        }
    }
}
