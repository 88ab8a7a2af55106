/*
 * These tests check database creation and migration against a real PostgreSQL server, the editing
 * of HibernateSettings' connection-string parts, and the choice of query provider by build type.
 * DropDatabase works through the maintenance database "postgres". Scalar opens a new connection
 * for each single statement, so each statement runs and commits on its own.
 */
using System;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using CALVILIO.POS.Infrastructure.CastleHandlerSelectors;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.DB.Impl;
using CALVILIO.POS.Persistence.Services;
using CALVILIO.POS.Persistence.Services.Impl;
using Npgsql;
using Xunit;

namespace CALVILIO.POS.Persistence.Tests
{
    /// <summary>Creation and update of the schema on the PostgreSQL replacement (127.0.0.1:5432, agora/agora).</summary>
    public class DatabaseTests
    {
        /// <summary>
        /// A database of its own, so dropping and recreating it touches no other data.
        /// </summary>
        private const string DB = "calvilio_persistence_tests";

        internal static HibernateSettings Settings(string db)
        {
            // Only DBName is set; the server and credentials are whatever HibernateSettings
            // supplies by default.
            return new HibernateSettings { DBName = db };
        }

        internal static void DropDatabase(string db)
        {
            // PostgreSQL cannot drop the database a connection is using, so this connects to
            // "postgres" instead.
            using (var connection = new NpgsqlConnection("Server=127.0.0.1;Database=postgres;User ID=agora;Password=agora"))
            {
                connection.Open();
                using (var command = new NpgsqlCommand("drop database if exists \"" + db + "\"", connection))
                    command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// This is also used for statements with no result, such as drop and delete; ExecuteScalar
        /// then returns null.
        /// </summary>
        internal static object Scalar(string db, string sql)
        {
            using (var connection = new NpgsqlConnection(Settings(db).ConnectionString))
            {
                connection.Open();
                using (var command = new NpgsqlCommand(sql, connection))
                    return command.ExecuteScalar();
            }
        }

        [Fact]
        public void CreatorMakesTheDatabaseWithTheTablesTheServersSqlNames_AndTheUpdaterBringsAnOldOneUpToDate()
        {
            // Dropping first means every run starts from no database at all.
            DropDatabase(DB);
            var settings = Settings(DB);
            new DBCreator().CreateFrom(settings);

            // These counts on empty tables pass only if the tables and columns exist under exactly
            // these names.
            Assert.Equal(0L, Convert.ToInt64(Scalar(DB, "select count(*) from Invoice where Serie = 'A' and Number = 1")));
            Assert.Equal(0L, Convert.ToInt64(Scalar(DB, "select count(*) from InvoiceItem where TicketId = 1 and ItemId = 1 and ItemType = 'D'")));
            Assert.Equal(0L, Convert.ToInt64(Scalar(DB, "select count(*) from Cancellation where TicketId = 1")));
            var updater = new StandardDBUpdater(settings.ConnectionString, s => { });
            // A newly created database already records the newest migration version.
            Assert.Equal(updater.GetMaxMigrationVersion(), updater.GetDBVersion());

            // An older database: a table missing and no version recorded.
            Scalar(DB, "drop table Cancellation");
            Scalar(DB, "delete from DBVersion");
            var reports = 0;
            // Update recreates the missing table and records the version, and its callback reports
            // once.
            new StandardDBUpdater(settings.ConnectionString, s => reports++).Update();
            Assert.Equal(0L, Convert.ToInt64(Scalar(DB, "select count(*) from Cancellation where TicketId = 1")));
            Assert.Equal(updater.GetMaxMigrationVersion(), updater.GetDBVersion());
            Assert.Equal(1, reports);

            // An up-to-date database gets no report.
            new StandardDBUpdater(settings.ConnectionString, s => reports++).Update();
            Assert.Equal(1, reports);

            Scalar(DB, "update DBVersion set Version = '999.0'");
            // A recorded version above the newest migration makes Update throw
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => updater.Update());
        }

        [Fact]
        public void ConnectionStringIsEditedThroughItsParts()
        {
            var settings = new HibernateSettings { ConnectionString = "Server=a;Database=b;User ID=c;Password=d" };
            Assert.Equal("a", settings.Server);
            settings.DBName = "shop";
            // Turning on integrated security clears the user part, which reads back as "".
            settings.IntegratedSecurity = true;
            Assert.Equal("", settings.User);
            Assert.Equal("shop", settings.DBName);
            // Assert.NotEqual shows the edited settings do not compare equal to default ones.
            Assert.NotEqual(new HibernateSettings(), settings);
        }

        [Fact]
        public void SelectorPicksTheStandardImplementationOutsideMiniBuilds()
        {
            using (var container = new WindsorContainer())
            {
                container.Register(Component.For<IQueryProvider>().ImplementedBy<MiniQueryProvider>());
                // Windsor would resolve the first registration, MiniQueryProvider, by default, so
                // getting QueryProvider shows the selector chose it for this host's standard
                // edition.
                container.Register(Component.For<IQueryProvider>().ImplementedBy<QueryProvider>());
                container.Kernel.AddHandlerSelector(new ComponentByBuildTypeSelector());
                Assert.IsType<QueryProvider>(container.Resolve<IQueryProvider>());
            }
        }
    }
}
