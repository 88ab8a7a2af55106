using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using CALVILIO.POS.Infrastructure.Update;

namespace CALVILIO.POS.ApplicationCore.IoC
{
    /// <summary>
    /// The server notifies an upgrade by writing it to upgrade.pending beside this assembly; the
    /// configuration tool, installed in the same folder, reads it from there.
    /// </summary>
    public class ServerUpgradeAvailableNotifier : IUpgradeAvailableNotifier
    {
        public const string FILE = "upgrade.pending";

        private static string FileName
        {
            get { return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), FILE); }
        }

        public void Notify(string version, string changeLog)
        {
            using (var stream = File.Create(FileName))
                new XmlSerializer(typeof(PendingUpgrade)).Serialize(stream, new PendingUpgrade { Version = version, ChangeLog = changeLog });
        }

        public PendingUpgrade GetPendingUpgrade()
        {
            if (!File.Exists(FileName))
                return null;
            using (var stream = File.OpenRead(FileName))
                return (PendingUpgrade)new XmlSerializer(typeof(PendingUpgrade)).Deserialize(stream);
        }
    }
}
