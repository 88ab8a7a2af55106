/*
 * Imports an existing AgoraMini installation. CreateDB copies its Firebird database to a temp file
 * and upgrades that copy with MiniDBUpdater. It then generates the target schema and lets the
 * converter migrate the data. Finally it copies the server settings, skin and charmap files into
 * the application folder. Cancellation is checked only after the upgrade and after migration, and
 * an early return leaves the steps already done in place.
 */
using System;
using System.IO;
using CALVILIO.Common.Extensions;
using CALVILIO.Common.System;
using CALVILIO.POS.Infrastructure.DB;
using CALVILIO.POS.Infrastructure.DB.Impl;
using CALVILIO.POS.Infrastructure.DB.FbConverter;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Wizard.ViewModel;
using log4net;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Wizard.Services.Impl
{
	public class ImportWizardDBCreator : IWizardDBCreator
	{
		private readonly IFirebirdToSqlDBConverter converter;
		private readonly IDBCreator dbCreator;
		private readonly IObjectPersister<HibernateSettings> hibernateSettingsStore;
		private readonly IFileSystem fileSystem;
		private readonly ISystemEnvironment systemEnvironment;
		private readonly IObjectPersister<ServerSettings> serverSettingsStore;
		private readonly ILog logger;

		public ImportWizardDBCreator(IFirebirdToSqlDBConverter converter, 
			IDBCreator dbCreator,
			IObjectPersister<HibernateSettings> hibernateSettingsStore,
			IFileSystem fileSystem,
			ISystemEnvironment systemEnvironment,
			IObjectPersister<ServerSettings> serverSettingsStore,
			ILog logger)
		{
			this.converter = converter;
			this.serverSettingsStore = serverSettingsStore;
			this.logger = logger;
			this.systemEnvironment = systemEnvironment;
			this.fileSystem = fileSystem;
			this.dbCreator = dbCreator;
			this.hibernateSettingsStore = hibernateSettingsStore;
		}

		public void CreateDB(WizardState state, Func<bool> isCancelled, Action<string> notify, string languageCode)
		{
			// Uses a fixed name in the temp folder. The copy below overwrites any file left from
			// an earlier run.
			string migrationDB = Path.Combine(Path.GetTempPath(), "migration.db.fdb");
			// The connection string targets the temp copy, so the upgrade and the migration work
			// on the copy and not on the selected file.
			string connectionString = state.GetAgoraMiniConnectionString(migrationDB);

			var dbUpdater = new MiniDBUpdater(connectionString);

			notify(Localize.Text(languageCode, Msg.MSG_CREATING_BACKUP));
			fileSystem.CopyFile(state.AgoraMiniDBFile, migrationDB, true);

			notify(Localize.Text(languageCode, Msg.MSG_UPDATING_DATABASE_FOR_MIGRATION));
			dbUpdater.Update();

			if (isCancelled())
			{
				return;
			}

			notify(Localize.Text(languageCode, Msg.MSG_PREPARING_TARGET_DATABASE));

			HibernateSettings settings = hibernateSettingsStore.Load();
			dbCreator.GenerateSchemaInExistingDB(settings);

			// The converter reads the upgraded copy, reports its own progress through notify and
			// receives isCancelled.
			converter.Migrate(connectionString, isCancelled, notify);

			if (isCancelled())
			{
				return;
			}
			
			UpdateServerSettings(state);
			UpdateSkinSettings(state);
			MigrateCharmaps(state);
		}

		/// <summary>
		/// Copies every *.charmap file from the old templates folder into the application's
		/// templates folder, overwriting files with the same name. Any failure is logged and
		/// swallowed, so a missing folder does not fail the import.
		/// </summary>
		private void MigrateCharmaps(WizardState state)
		{
			try
			{
				string targetPath = Path.Combine(systemEnvironment.ApplicationLocation, "templates");

				Directory.GetFiles(Path.Combine(state.AgoraMiniFolder, "templates"), "*.charmap").Each(
					x => File.Copy(x, Path.Combine(targetPath, Path.GetFileName(x)), true));
			}
			catch (Exception e)
			{
				logger.Error("No ha sido posible copiar los charmap de Agora Mini a Standard", e);
			}
		}

		private void UpdateSkinSettings(WizardState state)
		{
			// The skin is optional: it is copied to skin.default only when the old installation
			// has one.
			if (fileSystem.ExistsFile(state.AgoraMiniSkinFile))
			{
				fileSystem.CopyFile(state.AgoraMiniSkinFile, Path.Combine(systemEnvironment.ApplicationLocation, "skin.default"), true);
			}
		}

		private void UpdateServerSettings(WizardState state)
		{
			if (fileSystem.ExistsFile(state.AgoraMiniServerSettingsFile))
			{
				// The old settings file replaces the current one. The backup folder is then reset
				// to its default and the stock module is turned off before saving.
				fileSystem.CopyFile(state.AgoraMiniServerSettingsFile, Path.Combine(systemEnvironment.ApplicationLocation, "server.settings.xml"), true);

				ServerSettings settings = serverSettingsStore.Load();
				settings.BackupFolder = ServerSettings.DefaultBackupFolder;
				settings.EnableStockModule = false;
				serverSettingsStore.Save(settings);
			}
		}
	}
}
