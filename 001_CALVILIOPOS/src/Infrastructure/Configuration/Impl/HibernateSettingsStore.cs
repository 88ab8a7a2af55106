/*
 * Ties the generic object persister to one XML file of database settings. By default that file
 * sits in the folder of the assembly holding this class; another constructor takes an explicit
 * path.
 */
using System.IO;
using System.Reflection;

namespace CALVILIO.POS.Infrastructure.Configuration.Impl
{
    /// <summary>Loads and saves the database settings in hibernate.settings.xml next to this assembly.</summary>
    public class HibernateSettingsStore : Infrastructure.System.Impl.ObjectPersister<HibernateSettings>
    {
        public static string DefaultNHibernateConfigurationFile
        {
            get
            {
                // GetExecutingAssembly is the assembly containing this code, not the program that
                // started, so the file stays beside this library.
                string workingPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                return Path.Combine(workingPath, "hibernate.settings.xml");
            }
        }

        public HibernateSettingsStore() : this(DefaultNHibernateConfigurationFile) { }

        public HibernateSettingsStore(string settingsFile)
            : base(settingsFile)
        {
        }
    }
}
