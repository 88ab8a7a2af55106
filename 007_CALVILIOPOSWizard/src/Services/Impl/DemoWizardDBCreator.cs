/*
 * Builds a demo database. CreateDB generates the schema and loads the retail sample set chosen in
 * the wizard. It then stores the skin, module settings, default printer and company name,
 * reporting progress through notify. Sample loading must come first: SetDefaultPrinter picks the
 * first POS and finds the custom templates by names localized in languageCode, and
 * EnableApplicationModules compares the chosen data set's description with a localized constant.
 */
using System;
using System.Linq;
using CALVILIO.Common.IOC;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Printing.Tickets;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Infrastructure;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.DB;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.ServerCfgApplication.DataLoaders;
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.POS.Bus;
using CALVILIO.POS.Common.Printing;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Wizard.Services.Impl
{
	public class DemoWizardDBCreator : IWizardDBCreator
	{
		private readonly IDBCreator dbCreator;
		private readonly RetailDataLoader dataLoader;
		private readonly IObjectPersister<ServerSettings> serverSettingsStore;
		private readonly IObjectPersister<HibernateSettings> hibernateSettingsStore;
		private readonly ISkinProvider skinProvider;
		private readonly IPosRepository posRepository;
		private readonly IPrintTemplateRepository templateRepository;
		private readonly ICompanyRepository companyRepository;

		public DemoWizardDBCreator(
			IDBCreator dbCreator,
			RetailDataLoader dataLoader,
			IObjectPersister<ServerSettings> serverSettingsStore,
			IObjectPersister<HibernateSettings> hibernateSettingsStore,
			ISkinProvider skinProvider,
			IPosRepository posRepository,
			ICompanyRepository companyRepository,
			IPrintTemplateRepository templateRepository)
		{
			this.dbCreator = dbCreator;
			this.templateRepository = templateRepository;
			this.companyRepository = companyRepository;
			this.posRepository = posRepository;
			this.skinProvider = skinProvider;
			this.hibernateSettingsStore = hibernateSettingsStore;
			this.serverSettingsStore = serverSettingsStore;
			this.dataLoader = dataLoader;
		}

		public virtual void CreateDB(WizardState state, Func<bool> isCancelled, Action<string> notify, string languageCode)
		{
			HibernateSettings settings = hibernateSettingsStore.Load();
			notify(Localize.Text(languageCode, Msg.MSG_PREPARING_DATABASE));
			dbCreator.GenerateSchemaInExistingDB(settings);

			notify(Localize.Text(languageCode, Msg.MSG_LOADING_SAMPLE_DATA));
      // SetStore selects which sample data set LoadData will insert, so it has to be called before
      // LoadData.
      dataLoader.SetStore(state.SelectedDemoDataSet.PropertyName);
			dataLoader.LoadData(settings, languageCode);

			notify(Localize.Text(languageCode, Msg.MSG_ESTABLISHING_SKIN));
			skinProvider.SaveSelectedSkin(state.SelectedSkin);

			notify(Localize.Text(languageCode, Msg.MSG_UPDATING_CONFIGURATION));
			EnableApplicationModules(state, languageCode);

			SetDefaultPrinter(state, languageCode);

			notify(Localize.Text(languageCode, Msg.MSG_UPDATING_COMPANY));
			UpdateCompanyName(state);

			notify(string.Empty);
		}

		private void UpdateCompanyName(WizardState state)
		{
			// The company names change only when the MyAgora module is enabled. Both the fiscal
			// name and the business name receive CompanyBusinessName.
			if (state.EnableMyAgoraModule)
			{
				companyRepository.Get().FiscalName = state.CompanyBusinessName;
				companyRepository.Get().BusinessName = state.CompanyBusinessName;
			}
		}

		private void SetDefaultPrinter(WizardState state, string languageCode)
		{
			string printer = state.SelectedPrinter;
			// First throws when the sample data contains no POS.
			Pos pos = posRepository.FindAll().First();
			
			pos.BasicInvoiceOptions.PrinterName = printer;
			pos.StandardInvoiceOptions.PrinterName = printer;
			pos.DeliveryNoteOptions.PrinterName = printer;
			pos.TicketOptions.PrinterName = printer;
			
			pos.CashdrawerPrinter = printer;

			PrintTemplate template;
			// Generic_Driver selects the RDL custom template and any other printer type selects
			// the ESC/POS one. First throws if no template carries the localized name for
			// languageCode.
			if (state.SelectedPrinterType == PrintTemplateType.Generic_Driver)
			{
				template = templateRepository.FindAll<RdlTemplate>().First(x =>
					x.Name == Localize.Text(languageCode, Res.Const.DEFAULT_DATA_LOADER_RDL_CUSTOM_TEMPLATE_NAME));
			}
			else
			{
				template = templateRepository.FindAll<EscPosTemplate>().First(x =>
					x.Name == Localize.Text(languageCode, Res.Const.DEFAULT_DATA_LOADER_ESCPOS_CUSTOM_TEMPLATE_NAME));
			}

			pos.BasicInvoiceOptions.PrintTemplate = template;
			pos.StandardInvoiceOptions.PrintTemplate = template;
			pos.DeliveryNoteOptions.PrintTemplate = template;
			pos.TicketOptions.PrintTemplate = template;
		}

		private void EnableApplicationModules(WizardState wizardState, string languageCode)
		{
			// Stock is always enabled for demos. Sizing and colours is enabled only when the
			// chosen data set's description equals the localized fashion-store text. The MyAgora
			// credentials are copied whether or not the module is enabled.
			ServerSettings settings = serverSettingsStore.Load();
			settings.EnableStockModule = true;
			settings.EnableSizingAndColorsModule = wizardState.SelectedDemoDataSet.Description == Localize.Text(languageCode, Res.Const.FASHIONSTORE_DATA_BUILDER);
			settings.EnableMyAgoraModule = wizardState.EnableMyAgoraModule;
			settings.MyAgoraUser = wizardState.MyAgoraUser;
			settings.MyAgoraPassword = wizardState.MyAgoraPassword;

			serverSettingsStore.Save(settings);
		}
	}
}
