/*
 * Decides whether an AgoraMini Firebird database can be imported. Its version, read through
 * MiniDBUpdater, must not exceed the highest migration version StandardDBUpdater knows. The
 * standard updater is built once, from the stored Hibernate connection string, with a progress
 * callback that does nothing.
 */
using System;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.DB.Impl;
using CALVILIO.POS.Infrastructure.System;

namespace CALVILIO.POS.Wizard.Services.Impl
{
	public class FirebirdDBVersionChecker: IFirebirdDBVersionChecker
	{
		private readonly StandardDBUpdater standardUpdater;

		public FirebirdDBVersionChecker(IObjectPersister<HibernateSettings> settingsStore)
		{
			standardUpdater = new StandardDBUpdater(settingsStore.Load().ConnectionString, x => { });
		}

		public bool IsUpgradeableVersion(string connectionString)
		{
			// Equal versions count as upgradeable; only a newer AgoraMini database is rejected.
			return GetAgoraMiniDBVersion(connectionString) <= GetAgoraDBVersion();
		}

		private Version GetAgoraDBVersion()
		{
			return standardUpdater.GetMaxMigrationVersion();
		}

		private static Version GetAgoraMiniDBVersion(string connectionString)
		{
			return new MiniDBUpdater(connectionString).GetDBVersion();
		}
	}
}
