using System.IO;
using System.Reflection;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Infrastructure.System.Impl;

namespace CALVILIO.POS.Server.Services.Impl
{
    /// <summary>The reseller of this installation, in reseller.settings.xml beside the server; none when the file is missing.</summary>
    public class ResellerSettingsStore : ObjectPersister<ResellerSettings>
    {
        public ResellerSettingsStore()
            : base(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "reseller.settings.xml"))
        {
        }
    }
}
