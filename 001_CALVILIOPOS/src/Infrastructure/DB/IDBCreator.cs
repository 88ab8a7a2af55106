using CALVILIO.POS.Infrastructure.Configuration;

namespace CALVILIO.POS.Infrastructure.DB
{
    public interface IDBCreator
    {
        /// <summary>Creates the database of the settings when it does not exist, then its whole schema (tables are dropped and made anew).</summary>
        void CreateFrom(HibernateSettings settings);

        /// <summary>Makes the whole schema in the settings' database, which must exist.</summary>
        void GenerateSchemaInExistingDB(HibernateSettings settings);
    }
}
