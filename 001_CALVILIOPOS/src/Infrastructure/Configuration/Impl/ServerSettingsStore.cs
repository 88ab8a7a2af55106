using System.Reflection;
using System.IO;

namespace CALVILIO.POS.Infrastructure.Configuration.Impl
{
    /// <summary>
    /// This class implements the base machinery to load and save server settings
    /// into xml file. 
    /// </summary>
    public class ServerSettingsStore : Infrastructure.System.Impl.ObjectPersister<ServerSettings>
    {
        protected static string DefaultSettingsFile
        {
            get
            {
                // Uses the folder of the assembly holding this class, not the process working
                // directory.
                string workingPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                return Path.Combine(workingPath, "server.settings.xml");
            }
        }

        /// <summary>
        /// Without an argument the store reads and writes server.settings.xml next to that
        /// assembly.
        /// </summary>
        public ServerSettingsStore() : this(DefaultSettingsFile) { }

        public ServerSettingsStore(string settingsFile)
            : base(settingsFile)
        {
        }
    }
}
