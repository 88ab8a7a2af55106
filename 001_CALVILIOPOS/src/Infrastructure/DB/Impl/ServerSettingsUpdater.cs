/*
 * Switches on server modules whose data the database already holds. It loads both the database and
 * server settings, lists the database's tables and, for each module, checks whether any of its
 * tables exists and has rows. When one does, the module's flag is set. The server settings are
 * saved afterwards even if no flag changed.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.System;

namespace CALVILIO.POS.Infrastructure.DB.Impl
{
    /// <summary>
    /// Turns on in server.settings.xml the modules whose data the database already holds (a
    /// database made or imported elsewhere), so the server offers what its data needs. Flags are
    /// only switched on, never off.
    /// </summary>
    public class ServerSettingsUpdater
    {
        /// <summary>
        /// Each entry pairs table names with an action that sets one flag to true. For example,
        /// rows in Lot enable traceability.
        /// </summary>
        private static readonly KeyValuePair<string[], Action<ServerSettings>>[] modules =
            {
                Module(s => s.EnableStockModule = true, "IncomingDeliveryNote", "Inventory", "StockChange", "PurchaseOrder"),
                Module(s => s.EnableSizingAndColorsModule = true, "SizeGroup", "ColorGroup"),
                Module(s => s.EnableTraceabilityModule = true, "Lot")
            };

        private readonly IObjectPersister<ServerSettings> serverSettingsStore;
        private readonly IObjectPersister<HibernateSettings> hibernateSettingsStore;

        public ServerSettingsUpdater(IObjectPersister<ServerSettings> serverSettingsStore, IObjectPersister<HibernateSettings> hibernateSettingsStore)
        {
            this.serverSettingsStore = serverSettingsStore;
            this.hibernateSettingsStore = hibernateSettingsStore;
        }

        public void UpdateFromDB()
        {
            var hibernateSettings = hibernateSettingsStore.Load();
            var settings = serverSettingsStore.Load();
            using (var connection = DBServer.Open(hibernateSettings, hibernateSettings.ConnectionString))
            {
                // The set ignores case, so names are found whatever case the provider reports.
                var tables = new HashSet<string>(connection.GetSchema("Tables").Rows.Cast<global::System.Data.DataRow>()
                    .Select(row => Convert.ToString(row["TABLE_NAME"])), StringComparer.OrdinalIgnoreCase);
                // Any stops at the first table that exists and has rows, so the counts of later
                // tables are skipped.
                foreach (var module in modules)
                    if (module.Key.Any(table => tables.Contains(table) && HasRows(connection, table)))
                        module.Value(settings);
            }
            // Saves after the connection is closed, and saves even when nothing changed.
            serverSettingsStore.Save(settings);
        }

        private static bool HasRows(DbConnection connection, string table)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "select count(*) from " + table;
                // Convert.ToInt64 accepts whichever integer type the provider returns for
                // count(*).
                return Convert.ToInt64(command.ExecuteScalar()) > 0;
            }
        }

        /// <summary>
        /// Puts the tables in the key and the enabling action in the value.
        /// </summary>
        private static KeyValuePair<string[], Action<ServerSettings>> Module(Action<ServerSettings> enable, params string[] tables)
        {
            return new KeyValuePair<string[], Action<ServerSettings>>(tables, enable);
        }
    }
}
