/*
 * Creates the database and its schema. CreateFrom first makes sure the database exists, then
 * exports every mapped table and records the schema version, so a later DBUpdater.Update finds
 * nothing to do. DBServer opens connections through the driver class named in the settings and
 * creates a missing database in the way each kind of server needs.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.NHUtils;
using FirebirdSql.Data.FirebirdClient;
using log4net;
using NHibernate.Tool.hbm2ddl;

namespace CALVILIO.POS.Infrastructure.DB.Impl
{
    /// <summary>Creates the database and its schema from the mappings (NHibernate's SchemaExport).</summary>
    public class DBCreator : IDBCreator
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DBCreator));

        public void CreateFrom(HibernateSettings settings)
        {
            // The database must exist before SchemaExport connects to it, so this step comes
            // first.
            DBServer.EnsureDatabaseExists(settings);
            GenerateSchemaInExistingDB(settings);
        }

        public void GenerateSchemaInExistingDB(HibernateSettings settings)
        {
            log.InfoFormat("Generando el esquema de la base de datos {0}", settings.DBName);
            var configuration = settings.ToNHibernateConfiguration();
            // Create(false, true) does not echo the script to the console and runs it against the
            // database, dropping existing tables before creating them.
            new SchemaExport(configuration).Create(false, true);
            // Stamps the new schema with SchemaVersion. Without it, GetDBVersion would read 0.0
            // and the next Update would run SchemaUpdate on a schema that is already current. The
            // report callback does nothing here.
            new StandardDBUpdater(settings, s => { }).SetDBVersion(DBUpdater.SchemaVersion);
        }
    }

    /// <summary>Opens connections to the server of some settings through the driver they name.</summary>
    internal static class DBServer
    {
        public static DbConnection Open(HibernateSettings settings, string connectionString)
        {
            // Resolves the driver type from its name and instantiates it, so any NHibernate driver
            // in the settings works. The caller owns the opened connection and must dispose it.
            var driver = (NHibernate.Driver.IDriver)Activator.CreateInstance(NHibernate.Util.ReflectHelper.ClassForName(settings.DriverClass));
            var connection = (DbConnection)driver.CreateConnection();
            connection.ConnectionString = connectionString;
            connection.Open();
            return connection;
        }

        public static bool IsFirebird(HibernateSettings settings)
        {
            // Substring test, ignoring case: for example, "NHibernate.Driver.FirebirdClientDriver"
            // matches.
            return settings.DriverClass.IndexOf("Firebird", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// When the database cannot be opened, creates it: through the server's maintenance database
        /// (postgres for PostgreSQL, master for SQL Server) or, for Firebird, as a new file.
        /// </summary>
        public static void EnsureDatabaseExists(HibernateSettings settings)
        {
            // Opening the database is the existence test. On success the connection is disposed
            // and nothing is created. Any failure, not only a missing database, leads to the
            // creation below.
            try
            {
                using (Open(settings, settings.ConnectionString))
                    return;
            }
            catch (Exception e)
            {
                log.InfoFormat("No se puede abrir la base de datos {0}, se creará: {1}", settings.DBName, e.Message);
            }
            if (IsFirebird(settings))
            {
                // Firebird creates the database file from the connection string itself, and
                // overwrite: false leaves an existing file alone.
                FbConnection.CreateDatabase(settings.ConnectionString, overwrite: false);
                return;
            }
            var builder = new DbConnectionStringBuilder { ConnectionString = settings.ConnectionString };
            // Points the connection at the maintenance database. For example,
            // "Server=h;Database=shop" becomes "Server=h;Database=postgres" for a PostgreSQL
            // dialect; every other dialect gets master.
            builder["Database"] = settings.Dialect.IndexOf("PostgreSQL", StringComparison.OrdinalIgnoreCase) >= 0 ? "postgres" : "master";
            // The dialect instance is built from its name only to quote the new database's name.
            var dialect = NHibernate.Dialect.Dialect.GetDialect(new Dictionary<string, string> { { NHibernate.Cfg.Environment.Dialect, settings.Dialect } });
            using (var connection = Open(settings, builder.ConnectionString))
            using (var command = connection.CreateCommand())
            {
                // A database name cannot be a parameter: it goes quoted as an identifier.
                command.CommandText = "CREATE DATABASE " + dialect.QuoteForTableName(settings.DBName);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Messages from DBServer, including the failed-open notice, are logged under this class
        /// rather than DBCreator.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(DBServer));
    }
}
