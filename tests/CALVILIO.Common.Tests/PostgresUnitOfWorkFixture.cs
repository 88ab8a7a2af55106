/*
 * Builds an NHibernate configuration by code for the single Probe entity, creates its table, and
 * hands a factory to the static UnitOfWork. PostgresCollection binds the fixture to the "postgres"
 * xUnit collection. Every class in that collection shares one fixture instance and runs its tests
 * one after another, so setup and teardown happen once around all of them.
 */
using System;
using CALVILIO.Stack.Persistence;
using CALVILIO.Stack.Persistence.Impl;
using NHibernate.Cfg;
using NHibernate.Dialect;
using NHibernate.Driver;
using NHibernate.Mapping.ByCode;
using NHibernate.Tool.hbm2ddl;
using Xunit;

namespace CALVILIO.Common.Tests
{
    public class Probe
    {
        /// <summary>
        /// NHibernate needs the mapped members to be virtual so it can build proxies of the entity.
        /// </summary>
        public virtual int Id { get; set; }
        public virtual string Name { get; set; }
    }

    /// <summary>
    /// UnitOfWork over the PostgreSQL test database (127.0.0.1:5432, agora/agora/agora, as .ci/run
    /// starts it) with one mapped table, created here and dropped afterwards.
    /// </summary>
    public class PostgresUnitOfWorkFixture : IDisposable
    {
        private readonly Configuration configuration;

        public PostgresUnitOfWorkFixture()
        {
            var mapper = new ModelMapper();
            mapper.Class<Probe>(map =>
            {
                map.Table("common_tests_probe");
                // The database assigns Id on insert, which is why UnitOfWorkTests gets a new id
                // back from Save.
                map.Id(x => x.Id, id => id.Generator(Generators.Identity));
                map.Property(x => x.Name);
            });
            configuration = new Configuration().DataBaseIntegration(db =>
            {
                db.ConnectionString = "Server=127.0.0.1;Port=5432;Database=agora;User ID=agora;Password=agora";
                db.Driver<NpgsqlDriver>();
                db.Dialect<PostgreSQL83Dialect>();
            });
            configuration.AddMapping(mapper.CompileMappingForAllExplicitlyAddedEntities());
            // The arguments mean no script is written to the console and the DDL is executed
            // against the database.
            new SchemaExport(configuration).Create(false, true);
            UnitOfWork.Init(new NHUnitOfWorkFactory(configuration));
        }

        public void Dispose()
        {
            // The static factory is released first; only then is the table dropped.
            UnitOfWork.DisposeUnitOfWorkFactory();
            new SchemaExport(configuration).Drop(false, true);
        }
    }

    [CollectionDefinition("postgres")]
    public class PostgresCollection : ICollectionFixture<PostgresUnitOfWorkFixture>
    {
    }
}
