/*
 * Sets up a new database from the wizard's answers. CreateDB generates the schema in the existing
 * database and loads the default data. It then applies the wizard state in a fixed order,
 * reporting each stage through notify. The order matters because the later steps look up rows the
 * default loader created: UpdatePos reads Pos with id 1, the single RDL and ESC/POS templates and
 * the basic display profile by its localized name, and SaveUser finds the admin profile by name.
 * Each stage is a public virtual method, so a subclass can replace one stage and keep the
 * sequence.
 */
using System;
using System.Linq;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Display;
using CALVILIO.POS.Domain.Printing.Tickets;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Infrastructure;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.DB;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.ServerCfgApplication.DataLoaders;
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.POS.Common.Printing;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.ServerCfgApplication;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Wizard.Services.Impl
{
	public class CustomWizardDBCreator : IWizardDBCreator
	{
		private readonly IObjectPersister<HibernateSettings> hibernateSettingsStore;
		private readonly IDBCreator dbCreator;
		private readonly DefaultDataLoader defaultDataLoader;
		private readonly IActionDisplayProfileRepository displayProfileRepository;
		private readonly IPosRepository posRepository;
		private readonly ICompanyRepository companyRepository;
		private readonly IUserRepository userRepository;
		private readonly IPriceListRepository priceListRepository;
		private readonly IObjectPersister<ServerSettings> settingsPersister;
		private readonly ISkinProvider skinProvider;
		private readonly IPrintTemplateRepository templateRepository;
		private readonly IUserProfileRepository profileRepository;

		public CustomWizardDBCreator
			(
			IActionDisplayProfileRepository displayProfileRepository,
			IPosRepository posRepository,
			ICompanyRepository companyRepository,
			IUserRepository userRepository,
			IPriceListRepository priceListRepository,
			IObjectPersister<ServerSettings> settingsPersister,
			ISkinProvider skinProvider,
			DefaultDataLoader defaultDataLoader,
			IDBCreator dbCreator,
			IObjectPersister<HibernateSettings> hibernateSettingsStore,
			IPrintTemplateRepository templateRepository,
			IUserProfileRepository profileRepository)
		{
			this.displayProfileRepository = displayProfileRepository;
			this.posRepository = posRepository;
			this.profileRepository = profileRepository;
			this.templateRepository = templateRepository;
			this.hibernateSettingsStore = hibernateSettingsStore;
			this.dbCreator = dbCreator;
			this.defaultDataLoader = defaultDataLoader;
			this.settingsPersister = settingsPersister;
			this.skinProvider = skinProvider;
			this.priceListRepository = priceListRepository;
			this.companyRepository = companyRepository;
			this.userRepository = userRepository;
		}

		public virtual void CreateDB(WizardState state, Func<bool> isCancelled, Action<string> notify, string languageCode)
		{
      // With FlushMode.Always, NHibernate flushes pending changes before every query. Changes made
      // by one step are therefore written before the next step's lookups read the database.
      CALVILIO.Stack.Persistence.UnitOfWork.CurrentSession.FlushMode = NHibernate.FlushMode.Always;

			HibernateSettings settings = hibernateSettingsStore.Load();

			notify(Localize.Text(languageCode, Msg.MSG_PREPARING_DATABASE));
			// The schema is generated into the database named by the stored Hibernate settings; no
			// new database is created.
			dbCreator.GenerateSchemaInExistingDB(settings);

			notify(Localize.Text(languageCode, Msg.MSG_LOADING_INITIAL_DATA));
			// This must run before the update steps below, because they fetch entities this loader
			// inserts and fail when those entities are absent.
			defaultDataLoader.LoadData(settings, languageCode);
			
			notify(Localize.Text(languageCode, Msg.MSG_UPDATING_POINT_OF_SALES));
			UpdatePos(state);

			notify(Localize.Text(languageCode, Msg.MSG_UPDATING_COMPANY));
			UpdateCompany(state);

			notify(Localize.Text(languageCode, Msg.MSG_UPDATING_PRINT_TEMPLATES));
			UpdateTemplates(state);

			notify(Localize.Text(languageCode, Msg.MSG_CREATING_USERS));
			SaveUsers(state);

			notify(Localize.Text(languageCode, Msg.MSG_CREATING_PRICE_LISTS));
			SavePriceLists(state);

			notify(Localize.Text(languageCode, Msg.MSG_UPDATING_CONFIGURATION));
			UpdateServerSettings(state);

			notify(Localize.Text(languageCode, Msg.MSG_UPDATING_SKIN));
			UpdateSkin(state);

			// An empty message at the end clears the progress text shown to the user.
			notify(string.Empty);
		}	

		/// <summary>
		/// Loads the stored server settings, overwrites the three module flags, and saves them
		/// again. SMTP and MyAgora credentials are copied only when their module is enabled, so
		/// turning a module off leaves its previously stored values untouched.
		/// </summary>
		public virtual void UpdateServerSettings(WizardState state)
		{
			ServerSettings settings = settingsPersister.Load();

			settings.EnableStockModule = state.EnableStockModule;
			settings.EnableEmailingModule = state.EnableEmailingModule;
			settings.EnableMyAgoraModule = state.EnableMyAgoraModule;

			if (settings.EnableEmailingModule)
			{
				settings.SmtpEnableSsl = state.SmtpEnableSsl;
				settings.SmtpHost = state.SmtpHost;
				settings.SmtpPassword = state.SmtpPassword;
				settings.SmtpPort = state.SmtpPort;
				settings.SmtpUser = state.SmtpUser;
				settings.EmailAddress = state.EmailAddress;
			}

			if (settings.EnableMyAgoraModule)
			{
				settings.MyAgoraUser = state.MyAgoraUser;
				settings.MyAgoraPassword = state.MyAgoraPassword;
			}

			settingsPersister.Save(settings);
		}

		public virtual void UpdateSkin(WizardState state)
		{
			skinProvider.SaveSelectedSkin(state.SelectedSkin);
		}

		public virtual void UpdatePos(WizardState state)
		{
			// Assumes the default loader's point of sale has id 1. Every printer slot, including
			// the cash drawer, gets the same printer name.
			Pos pos = posRepository.FindById(1);

			pos.TicketOptions.PrinterName = state.SelectedPrinter;
			pos.BasicInvoiceOptions.PrinterName = state.SelectedPrinter;
			pos.StandardInvoiceOptions.PrinterName = state.SelectedPrinter;
			pos.DeliveryNoteOptions.PrinterName = state.SelectedPrinter;
			pos.CashdrawerPrinter = state.SelectedPrinter;

			// All four document kinds share one template, which depends on the printer type.
			PrintTemplate template = GetPrintTemplate(state);
			pos.TicketOptions.PrintTemplate = template;
			pos.BasicInvoiceOptions.PrintTemplate = template;
			pos.StandardInvoiceOptions.PrintTemplate = template;
			pos.DeliveryNoteOptions.PrintTemplate = template;

			var profiles = displayProfileRepository.FindAll();
			// Single throws unless exactly one display profile has the localized basic-profile
			// name.
			pos.ActionDisplayProfile = profiles.Single(x => x.Name == Localize.Text(Res.Const.DEFAULT_DATA_LOADER_BASIC_DISPLAY_PROFILE));

			posRepository.Save(pos);
		}

		public virtual void UpdateTemplates(WizardState state)
		{
			// Expects exactly one RDL template. Its header is rebuilt from the company details
			// entered in the wizard.
			RdlTemplate t = templateRepository.FindAll<RdlTemplate>().Single();
			t.Header.Content = RdlTemplate.GetDefaultHeaderContent(state.GetCompany());
		}

		/// <summary>
		/// Generic_Driver printers get the RDL template and every other printer type gets the
		/// ESC/POS template. Either Single call throws if the repository holds zero or several
		/// templates of that kind.
		/// </summary>
		private PrintTemplate GetPrintTemplate(WizardState state)
		{
			if (state.SelectedPrinterType == PrintTemplateType.Generic_Driver) 
			{
				return templateRepository.FindAll<RdlTemplate>().Single();
			}

			return templateRepository.FindAll<EscPosTemplate>().Single();
		}

		public virtual void UpdateCompany(WizardState state)
		{
			companyRepository.UpdateExisting(state.GetCompany());
		}

		/// <summary>
		/// Empty names are skipped. Each remaining entry becomes a user with an empty password and
		/// the admin profile.
		/// </summary>
		public virtual void SaveUsers(WizardState state)
		{
			foreach (string user in state.Users)
			{
				if (user != string.Empty)
				{
					SaveUser(user, string.Empty);
				}
			}
		}

		public virtual void SavePriceLists(WizardState state)
		{
			// Nothing is created unless the wizard asked for price lists. Blank names in the list
			// are then skipped.
			if (!state.CreatePriceLists)
			{
				return;
			}

			foreach (string priceList in state.PriceLists)
			{
				if (priceList != string.Empty)
				{
					SavePriceList(priceList);
				}
			}
		}

		public virtual void SavePriceList(string priceListName)
		{
			// Every list the wizard creates uses TicketType.InvoiceA.
			PriceList priceList = new PriceList(priceListName, TicketType.InvoiceA);
			priceListRepository.Save(priceList);
		}

		public virtual void SaveUser(string name, string password)
		{
			// The admin profile is looked up again for each user, and Single throws if no profile
			// or several profiles carry the localized admin name.
			var user = new User(name, password)
			{
				Profile = profileRepository.FindAll().Single(x => x.Name == Localize.Text(Msg.MSG_ADMIN_PROFILE))
			};
			userRepository.Save(user);
		}
	}
}
