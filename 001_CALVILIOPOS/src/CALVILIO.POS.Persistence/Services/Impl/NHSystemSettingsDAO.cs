using System.Linq;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Services;
using CALVILIO.Stack.Persistence;
using NHibernate.Linq;

namespace CALVILIO.POS.Persistence.Services.Impl
{
    /// <summary>
    /// The shop's one SystemSettings row. Get reads it (the defaults when the database has none
    /// yet); Load gives it attached to the unit of work, to change it, and creates it when missing.
    /// </summary>
    public class NHSystemSettingsDAO : ISystemSettingsDAO
    {
        public SystemSettings Get()
        {
            return Find() ?? new SystemSettings();
        }

        public SystemSettings Load()
        {
            var settings = Find();
            if (settings == null)
            {
                settings = new SystemSettings();
                UnitOfWork.CurrentSession.Save(settings);
            }
            return settings;
        }

        private static SystemSettings Find()
        {
            return UnitOfWork.CurrentSession.Query<SystemSettings>().OrderBy(x => x.Id).FirstOrDefault();
        }
    }
}
