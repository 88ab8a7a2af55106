/*
 * Seeds a new POS database with a default setup inside one NHibernate unit of work and
 * transaction. It saves document series, a company, a warehouse, user profiles and an admin user,
 * VAT rates, print templates, a barcode label, payment methods, a display profile, one POS, a
 * generic customer and day time frames. LoadData runs the private loaders in a fixed order because
 * later ones query what earlier ones saved. FlushMode.Auto lets those queries see saves that have
 * not been flushed yet. Subclasses add data by overriding LoadAdditionalData, which runs last,
 * before the single commit.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Common.Security;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Display;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Factories.Impl;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Printing.Labels;
using CALVILIO.POS.Domain.Printing.Tickets;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos;
using CALVILIO.POS.Domain.Printing.Tickets.RenderingEngine;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.NHUtils;
using CALVILIO.POS.ServerCfgApplication.Bootstrap;
using CALVILIO.POS.ServerCfgApplication.Services;
using CALVILIO.Stack.Persistence;
using log4net;
using NHibernate;
using SystemSettings=CALVILIO.POS.Domain.SystemSettings;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Common.System;
using Address=CALVILIO.POS.Domain.Restaurant.Address;
using Company=CALVILIO.POS.Domain.Restaurant.Company;
using Serie=CALVILIO.POS.Domain.Restaurant.Serie;
using User=CALVILIO.POS.Domain.Restaurant.User;
using CALVILIO.POS.Domain.Printing.Tickets.RenderingEngine.ReportDefinition;
using CALVILIO.Common.System;

#endregion

namespace CALVILIO.POS.ServerCfgApplication.DataLoaders
{
    public class DefaultDataLoader : IDataLoader
    {
        private readonly IDefaultVatProvider vatProvider;

        /// <summary>
        /// Used for the "Añadida" style progress messages and by subclasses for their own logging.
        /// </summary>
        protected ILog Logger { get; private set; }
        /// <summary>
        /// Set at the start of LoadData and passed to the print template factories and the label
        /// name lookup; null until LoadData runs.
        /// </summary>
        protected string LanguageCode { get; private set; }
        /// <summary>
        /// Created and disposed by LoadData, so its print template repository is only usable while
        /// LoadData runs.
        /// </summary>
        protected DataLoaderEnvironment Environment { get; private set; }
        /// <summary>
        /// Reads the session of whatever unit of work is current, so every loader must run inside
        /// the unit of work that LoadData starts.
        /// </summary>
        protected ISession Session
        {
            get { return UnitOfWork.CurrentSession; }
        }

        #region Constructor

        public DefaultDataLoader(ILog logger, IDefaultVatProvider vatProvider)
        {
            this.vatProvider = vatProvider;
            Logger = logger;
        }

        #endregion

        #region Load

        /// <summary>
        /// Runs the whole seed in one transaction; if any loader throws, Commit is never reached
        /// and the transaction is disposed without committing.
        /// </summary>
        public virtual void LoadData(HibernateSettings hibernateSettings, String languageCode)
        {
            LanguageCode = languageCode;

            using (Environment = new DataLoaderEnvironment(hibernateSettings))
            {
                using (UnitOfWork.Start(UnitOfWorkNestingOptions.CreateNewOrNestUnitOfWork))
                using (var transaction = UnitOfWork.Current.BeginTransaction())
                {
                    // Auto flush makes the later Session.List and QueryOver calls see entities
                    // saved earlier in this run, such as the admin profile and the warehouse.
                    Session.FlushMode = FlushMode.Auto;

                    LoadSystemSettings();
                    // The company is kept because the ticket print templates are built for it.
                    var company = LoadCompany();
                    LoadWarehouses();
                    LoadUserProfiles();
                    // Must follow LoadUserProfiles, because it looks up the admin profile saved
                    // there.
                    LoadAdminUser();
                    LoadVats();
                    LoadTicketPrintTemplates(company);
                    LoadEplLabels();
                    LoadPaymentMethods();
                    LoadDisplayProfiles();
                    // Must follow LoadWarehouses, LoadTicketPrintTemplates and
                    // LoadDisplayProfiles, whose results it looks up.
                    LoadPos();
                    LoadGenericCustomer();
                    LoadDefaultTimeFrames();
                    LoadAdditionalData();

                    transaction.Commit();
                }
            }
        }

        #endregion

        /// <summary>
        /// Reuses the company's localized address texts; LoadPos later attaches the first warehouse
        /// it finds to the POS.
        /// </summary>
        private void LoadWarehouses()
        {
            var address = new Address(Localize.Text(Const.DEFAULT_DATA_LOADER_COMPANY_STREET),
                        Localize.Text(Const.DEFAULT_DATA_LOADER_COMPANY_CITY),
                        Localize.Text(Const.DEFAULT_DATA_LOADER_COMPANY_REGION),
                        Localize.Text(Const.DEFAULT_DATA_LOADER_ZIP_CODE));
            var warehouse = new Warehouse(Localize.Text(Const.DEFAULT_DATA_LOADER_WAREHOUSE), address);
        
            Session.Save(warehouse);
        }

        private void LoadDisplayProfiles()
        {
            Session.Save(DefaultDisplayProfiles.CreateBasicPC());
        }

        private void LoadDefaultTimeFrames()
        {
            // The frames meet at minute steps: 06:00–12:59, 13:00–16:59, 17:00–20:29 and
            // 20:30–05:59, each starting one minute after the previous one ends; all share the
            // same calendar date.
            Session.Save(new TimeFrame(Localize.Text(Const.DEFAULT_DATA_LOADER_MORNING_TIME_FRAME), new DateTime(1900, 1, 1, 6, 0, 0), new DateTime(1900, 1, 1, 12, 59, 0)));
            Session.Save(new TimeFrame(Localize.Text(Const.DEFAULT_DATA_LOADER_AFTERNOON_TIME_FRAME), new DateTime(1900, 1, 1, 13, 0, 0), new DateTime(1900, 1, 1, 16, 59, 0)));
            Session.Save(new TimeFrame(Localize.Text(Const.DEFAULT_DATA_LOADER_EVENING_TIME_FRAME), new DateTime(1900, 1, 1, 17, 0, 0), new DateTime(1900, 1, 1, 20, 29, 0)));
            // The night frame ends at 05:59, earlier than its 20:30 start, so it spans midnight.
            Session.Save(new TimeFrame(Localize.Text(Const.DEFAULT_DATA_LOADER_NIGHT_TIME_FRAME), new DateTime(1900, 1, 1, 20, 30, 0), new DateTime(1900, 1, 1, 5, 59, 0)));

        }

        /// <summary>
        /// The catch-all customer has a fixed fiscal code of eight zeros and a blank address.
        /// </summary>
        private void LoadGenericCustomer()
        {
            var customer = new Customer(Localize.Text(Const.DEFAULT_DATA_LOADER_GENERIC_CUSTOMER),
                                        "00000000",
                                        new Address("", "", "", ""));
            Session.Save(customer);
        }

        /// <summary>
        /// Empty by default; LoadData calls it last, so overrides can rely on all default entities
        /// being saved in the open transaction.
        /// </summary>
        protected virtual void LoadAdditionalData()
        {
            
        }

        /// <summary>
        /// Saves the built-in admin profile and two custom profiles whose permission sets come from
        /// PermissionHelper.
        /// </summary>
        private void LoadUserProfiles()
        {
            Session.Save(new AdminProfile());

            var powerUser = new CustomProfile(Localize.Text(Msg.MSG_POWER_USER_PROFILE));
            powerUser.SetPermissions(PermissionHelper.GetPowerUserPermissions());
            Session.Save(powerUser);

            var regularUser = new CustomProfile(Localize.Text(Msg.MSG_REGULAR_USER_PROFILE));
            regularUser.SetPermissions(PermissionHelper.GetRegularUserPermissions());
            Session.Save(regularUser);
        }

        /// <summary>
        /// Creates one series per document type for live use and a second set flagged
        /// IsForTraining. The training codes are the live codes prefixed with L, so T becomes LT
        /// and FD becomes LFD.
        /// </summary>
        private void LoadSystemSettings()
        {
            var settings = new SystemSettings
            {
                BasicInvoiceSerie = new Serie(DocumentType.BasicInvoice, "T"),
                StandardInvoiceSerie = new Serie(DocumentType.StandardInvoice, "F"),
                DeliveryNoteSerie = new Serie(DocumentType.DeliveryNote, "A"),
                BasicRefundSerie = new Serie(DocumentType.BasicRefund, "TD"),
                StandardRefundSerie = new Serie(DocumentType.StandardRefund, "FD"),
                SalesOrderSerie = new Serie(DocumentType.SalesOrder, "P"),
                // Series de entrenamiento
                TrainingBasicInvoiceSerie = new Serie(DocumentType.BasicInvoice, "LT") { IsForTraining = true },
                TrainingStandardInvoiceSerie = new Serie(DocumentType.StandardInvoice, "LF") { IsForTraining = true },
                TrainingDeliveryNoteSerie = new Serie(DocumentType.DeliveryNote, "LA") { IsForTraining = true },
                TrainingBasicRefundSerie = new Serie(DocumentType.BasicRefund, "LTD") { IsForTraining = true },
                TrainingStandardRefundSerie = new Serie(DocumentType.StandardRefund, "LFD") { IsForTraining = true },
                TrainingSalesOrderSerie = new Serie(DocumentType.SalesOrder, "LP") { IsForTraining = true }
            };

            // The series are passed before the settings object that references them, so they are
            // saved first.
            Session.SaveAll(settings.BasicInvoiceSerie, settings.StandardInvoiceSerie, settings.DeliveryNoteSerie, settings.BasicRefundSerie, settings.StandardRefundSerie, settings.SalesOrderSerie,
                            settings.TrainingBasicInvoiceSerie, settings.TrainingStandardInvoiceSerie, settings.TrainingDeliveryNoteSerie, settings.TrainingBasicRefundSerie, settings.TrainingStandardRefundSerie, settings.TrainingSalesOrderSerie,
                            settings);
        }

        /// <summary>
        /// Single throws unless the template repository holds exactly one EscPosTemplate, and First
        /// throws if no ActionDisplayProfile or Warehouse has been saved.
        /// </summary>
        private void LoadPos()
        {
            var templateSource = Environment.PrintTemplateRepository;
            var templates = templateSource.FindAll<EscPosTemplate>();
            var template = templates.Single();

            var displayProfile = Session.List<ActionDisplayProfile>().First();
            
            var posGroup = new PosGroup(Localize.Text(Const.DEFAULT_DATA_LOADER_POS_GROUP));

            // The ticket, both invoice kinds and the delivery note all print with the same
            // template on the printer named PR80, which also drives the cash drawer.
            var pos = new Pos(Localize.Text(Const.DEFAULT_DATA_LOADER_POS_NAME))
            {
                Group = posGroup,
                ActionDisplayProfile = displayProfile,
                TicketOptions = { PrinterName = "PR80", PrintTemplate = template },
                BasicInvoiceOptions = { PrinterName = "PR80", PrintTemplate = template },
                StandardInvoiceOptions = { PrinterName = "PR80", PrintTemplate = template },
                DeliveryNoteOptions = { PrinterName = "PR80", PrintTemplate = template },
                CashdrawerPrinter = "PR80",
                DefaultPriceList = new PriceList(Localize.Text(Const.DEFAULT_DATA_LOADER_GENERAL_PRICELIST_NAME), TicketType.Ticket),
                Warehouse = Session.QueryOver<Warehouse>().List().First()
            };

            // The new price list and the group are saved before the POS that references them.
            Session.SaveAll(pos.DefaultPriceList, posGroup, pos);
        }

        /// <summary>
        /// The three methods differ only in flags. Cash allows overpayment, gives change, counts in
        /// the balance and opens the drawer; card does none of these. The voucher allows
        /// overpayment without change, opens the drawer and is the refund voucher. All three are
        /// valid for refunds.
        /// </summary>
        private void LoadPaymentMethods()
        {
            var cash = new PaymentMethod(Localize.Text(Const.DEFAULT_DATA_LOADER_PAYMENT_METHOD_CASH))
            {
                AllowOverPaid = true,
                GiveChange = true,
                IncludeInBalance = true,
                OpenCashDrawer = true,
                IsValidForRefund = true,
            };

            var card = new PaymentMethod(Localize.Text(Const.DEFAULT_DATA_LOADER_PAYMENT_METHOD_CARD))
            {
                AllowOverPaid = false,
                GiveChange = false,
                IncludeInBalance = false,
                OpenCashDrawer = false,
                IsValidForRefund = true
            };

            var voucher = new PaymentMethod(Localize.Text(Const.DEFAULT_DATA_LOADER_PAYMENT_METHOD_VOUCHER))
            {
                AllowOverPaid = true,
                GiveChange = false,
                IncludeInBalance = false,
                OpenCashDrawer = true,
                IsRefundVoucher = true,
                IsValidForRefund = true //Las devoluciones siempre tendrán un vale como forma de pago
            };

            Session.Save(cash);
            Session.Save(card);
            Session.Save(voucher);
        }

        /// <summary>
        /// Builds the company from localized default texts and returns it for
        /// LoadTicketPrintTemplates.
        /// </summary>
        private Company LoadCompany()
        {
            var address = new Address(Localize.Text(Const.DEFAULT_DATA_LOADER_COMPANY_STREET),
                                                Localize.Text(Const.DEFAULT_DATA_LOADER_COMPANY_CITY),
                                                Localize.Text(Const.DEFAULT_DATA_LOADER_COMPANY_REGION),
                                                Localize.Text(Const.DEFAULT_DATA_LOADER_ZIP_CODE));

            var company = new Company(1,
                              Localize.Text(Const.DEFAULT_DATA_LOADER_COMPANY_CIF),
                              Localize.Text(Const.DEFAULT_DATA_LOADER_COMPANY_FISCAL_NAME),
                              Localize.Text(Const.DEFAULT_DATA_LOADER_COMPANY_BUSINESS_NAME),
                              Localize.Text(Const.DEFAULT_DATA_LOADER_COMPANY_WEB),
                              Localize.Text(Const.DEFAULT_DATA_LOADER_COMPANY_EMAIL),
                              Localize.Text(Const.DEFAULT_DATA_LOADER_COMPANY_PHONE),
                              address);

            Session.Save(company);

            Logger.Info("Añadida empresa");

            return company;
        }

        /// <summary>
        /// Single throws unless exactly one saved profile reports IsAdmin, so this needs the
        /// profiles from LoadUserProfiles already in the session.
        /// </summary>
        private void LoadAdminUser()
        {
            var profile = Session.List<UserProfile>().Single(x => x.IsAdmin);
            var adminUser = new User(Localize.Text(Const.DEFAULT_DATA_LOADER_ADMIN_USER), "123")
            {
                Style = { BackColor=System.Drawing.Color.White },
                Profile = profile
            };

            Session.Save(adminUser);

            Logger.Info("Añadido usuario de administración");
        }

        /// <summary>
        /// Saves every VAT the provider returns unchanged, logging each one through its ToString.
        /// </summary>
        private void LoadVats()
        {
            foreach (var vat in vatProvider.GetDefaultVats())
            {
                Session.Save(vat);
                Logger.Info(string.Format("Almacenado vat: {0}", vat));
            }
        }

        /// <summary>
        /// Saves an ESC/POS template and an RDL template, both built for the given company and the
        /// requested language.
        /// </summary>
        private void LoadTicketPrintTemplates(Company company)
        {
            Session.Save(DefaultPrintTemplates.CreateDefaultEscPosTemplate(company, LanguageCode));
            Session.Save(DefaultPrintTemplates.CreateDefaultRdlTemplate(company, LanguageCode));
        }

        /// <summary>
        /// The label name is localized with the requested LanguageCode, unlike the other texts
        /// here. Its EPL content carries placeholder fields delimited by ## for the product, the
        /// price and the code.
        /// </summary>
        private void LoadEplLabels()
        {
            var label = new EplLabel()
            {
                Name = Localize.Text(LanguageCode, Const.DEFAULT_DATA_LOADER_CODE128_LABEL),
                EplContent =
                    "\r\nN\r\nZB\r\nq804\r\nQ279,26\r\nA57,15,0,4,1,1,N,\"##Producto##\"\r\nA488,121,0,4,1,1,N,\"##Precio##\"\r\nB59,59,0,1,3,5,154,B,\"##Código##\"\r\nP1,1\r\n",
            };

            Session.Save(label);
        }
    }
}
