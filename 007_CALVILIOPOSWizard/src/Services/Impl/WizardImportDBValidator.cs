/*
 * Checks that the wizard's import settings point at a usable AgoraMini installation. It returns a
 * Notification whose messages are all keyed to AgoraMiniFolder. A missing folder, database file or
 * settings file stops the checks with one message, and only when all three exist is the database
 * version checked.
 */
using System;
using CALVILIO.Common.DBC;
using CALVILIO.Common.Extensions;
using CALVILIO.Common.System;
using CALVILIO.Common.Validation;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Wizard.ViewModel;
using log4net;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Wizard.Services.Impl
{
	public class WizardImportDBValidator : IWizardImportDBValidator
	{
		private readonly IFileSystem fileSystem;
		private readonly IFirebirdDBVersionChecker miniDbChecker;
		private readonly ILog logger;

		public WizardImportDBValidator(IFileSystem fileSystem, IFirebirdDBVersionChecker miniDbChecker, ILog logger)
		{
			this.fileSystem = fileSystem;
			this.logger = logger;
			this.miniDbChecker = miniDbChecker;
		}

		public Notification Validate(WizardState entity)
		{
			// Check.Require enforces that this validator is used only in Import mode.
			Check.Require(entity.Mode == WizardMode.Import);

			var result = new Notification();

			if (!fileSystem.ExistsFolder(entity.AgoraMiniFolder))
			{
				result.AddMessage("AgoraMiniFolder", Localize.Text(Msg.MSG_SELECTED_FOLDER_DOES_NOT_EXIST));
				return result;
			}

			// Both the database and the server settings file are required. The skin file is not
			// checked because the import copies it only when it exists.
			if (!fileSystem.ExistsFile(entity.AgoraMiniDBFile) ||
			    !fileSystem.ExistsFile(entity.AgoraMiniServerSettingsFile))
			{
				result.AddMessage("AgoraMiniFolder", Localize.Text(Msg.MSG_SELECTED_FOLDER_DOES_NOT_CONTAINS_AGORA_MINI_INSTALLATION));
				return result;
			}

			// Any error while reading the version, such as an unreadable database file, is logged
			// and turned into a message carrying the exception text instead of propagating.
			try
			{
				if (!miniDbChecker.IsUpgradeableVersion(entity.GetAgoraMiniConnectionString(entity.AgoraMiniDBFile)))
				{
					result.AddMessage("AgoraMiniFolder", Localize.Text(Msg.MSG_LAST_VERSION_IS_REQUIRED_TO_IMPORT_DATA_FROM_AGORA_MINI));
				}
			}
			catch (Exception e)
			{
				logger.Error("No se puede comprobar la versión de la base de datos {0}".FormatWith(entity.AgoraMiniDBFile), e);
				result.AddMessage("AgoraMiniFolder", Localize.Text(Msg.MSG_AGORA_MINI_VERSION_CANNOT_BE_CHECKED, e.Message));
			}
			return result;
		}
	}
}
