/*
 * Contract for filling the database named by the settings, for one language code.
 */
using CALVILIO.POS.Infrastructure.Configuration;

namespace CALVILIO.POS.ServerCfgApplication.DataLoaders
{
	public interface IDataLoader
	{
		void LoadData(HibernateSettings hibernateSettings, string languageCode);
	}
}
