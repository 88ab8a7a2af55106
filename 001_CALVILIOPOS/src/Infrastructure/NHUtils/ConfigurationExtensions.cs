using System;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Persistence.Repositories;
using NHibernate.Dialect;
using NHEnvironment = NHibernate.Cfg.Environment;

namespace CALVILIO.POS.Infrastructure.NHUtils
{
    using Configuration = NHibernate.Cfg.Configuration;

    public static class ConfigurationExtensions
    {
        /// <summary>
        /// Fits the configuration to the database its dialect names. The mappings use the names the
        /// full edition's SQL Server database has; some of them (User, Order…) are reserved words in
        /// PostgreSQL and Firebird, so NHibernate quotes whatever the dialect reserves.
        /// </summary>
        public static Configuration AdaptToDialect(this Configuration configuration)
        {
            var dialect = configuration.GetProperty(NHEnvironment.Dialect) ?? "";
            if (!dialect.Contains(typeof(MsSql2000Dialect).Namespace + ".MsSql"))
                configuration.SetProperty(NHEnvironment.Hbm2ddlKeyWords, "auto-quote");
            return configuration;
        }

        /// <summary>The suite's NHibernate configuration for the settings: the connection plus the mappings.</summary>
        public static Configuration ToNHibernateConfiguration(this HibernateSettings settings)
        {
            return ToNHibernateConfiguration(settings, settings.ConnectionString);
        }

        public static Configuration ToNHibernateConfiguration(this HibernateSettings settings, string connectionString)
        {
            return new Configuration()
                .SetProperty(NHEnvironment.ConnectionDriver, settings.DriverClass)
                .SetProperty(NHEnvironment.Dialect, settings.Dialect)
                .SetProperty(NHEnvironment.ConnectionString, connectionString)
                .SetProperty(NHEnvironment.ConnectionProvider, settings.ConnectionProvider)
                .AddAssembly(typeof(NHEmailingRepository).Assembly)
                .AdaptToDialect();
        }
    }
}
