/*
 * Tests database settings and reacts to the result: a working connection gets an information box,
 * a missing database triggers a Yes/No offer to create it and load default data in the default
 * language, and any other outcome is shown as an error and logged. Execute must run first, since
 * it stores the settings that CreateDB reads.
 */
using System;
using System.Windows.Forms;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.DB;
using CALVILIO.POS.ServerCfgApplication.DataLoaders;
using CALVILIO.POS.ServerCfgApplication.Model;
using CALVILIO.Windows.Forms;
using log4net;
using static CALVILIO.POS.Common.Localization.Localize;

namespace CALVILIO.POS.ServerCfgApplication.Services.Impl
{
	public class CheckConnectionController : ICheckConnectionController
	{
		private readonly IConnectionChecker connectionChecker;
		private readonly IDBCreator dbCreator;
		private readonly IMessageBoxProvider messageBoxProvider;
		private readonly DefaultDataLoader dataLoader;
		private readonly IDefaultApplicationLanguageStore languageStore;
		private readonly ILog logger;
		/// <summary>
		/// Set by each Execute call and read by CreateDB; it holds the settings of the most recent
		/// check.
		/// </summary>
		private HibernateSettings hibernateSettings;

		public CheckConnectionController(
			IConnectionChecker connectionChecker,
			IDBCreator dbCreator,
			IMessageBoxProvider messageBoxProvider,
			DefaultDataLoader dataLoader,
			ILog logger,
			IDefaultApplicationLanguageStore languageStore)
		{
			this.connectionChecker = connectionChecker;
			this.languageStore = languageStore;
			this.dbCreator = dbCreator;
			this.logger = logger;
			this.messageBoxProvider = messageBoxProvider;
			this.dataLoader = dataLoader;
		}

		public void Execute(HibernateSettings settings)
		{
			hibernateSettings = settings;
			// The result is compared against the OK and DATABASE_NOT_FOUND values; everything
			// else, including credential and server errors, goes to ShowError.
			var checkConnectionResult = connectionChecker.Check(settings.ConnectionString);
			if (checkConnectionResult == CheckConnectionResult.OK)
			{
				messageBoxProvider.Show(Text(Res.Msg.MSG_CHECK_CONNECTION_SUCCESS), Text(Res.Common.WARNING), MessageBoxIcon.Information);
			}
			else if (checkConnectionResult == CheckConnectionResult.DATABASE_NOT_FOUND)
			{
				CreateDB();
			}
			else
			{
				ShowError(checkConnectionResult.Message, checkConnectionResult.Exception);
			}
		}

		private void ShowError(string message, Exception exception)
		{
			// Error boxes use the warning caption; the same text goes to the log at Info level
			// with the exception.
			messageBoxProvider.Show(Text(Res.Msg.MSG_CHECK_CONNECTION_ERROR, message), Text(Res.Common.WARNING), MessageBoxIcon.Error);
			logger.Info(Text(Res.Msg.MSG_CHECK_CONNECTION_ERROR, message), exception);
		}

		private void CreateDB()
		{
			var dialogResult = messageBoxProvider.ShowYesNo(
				Text(Res.Msg.MSG_CHECK_CONNECTION_DATABASE_DOES_NOT_EXIST),
				Text(Res.Common.WARNING),
				MessageBoxIcon.Question);

			// Only Yes proceeds; any other answer leaves the database absent without further
			// message.
			if (dialogResult == DialogResult.Yes)
			{
				try
				{
					dbCreator.CreateFrom(hibernateSettings);
					// Runs only after CreateFrom returns; a failure in either step lands in the
					// catch below, and nothing here drops a database already created.
					dataLoader.LoadData(hibernateSettings, languageStore.GetDefaultLanguageCode());
				}
				catch (Exception e)
				{
					messageBoxProvider.Show(Text(Res.Msg.MSG_CHECK_CONNECTION_ERROR_WHILE_CREATING_DATABASE, e.Message), Text(Res.Common.WARNING), MessageBoxIcon.Error);
					logger.Info("No ha sido posible crear la base de datos", e);
				}
			}
		}
	}
}
