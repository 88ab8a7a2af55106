/*
 * Extends the default seed with bulk data for load testing. It adds families, categories, products
 * with random categories and a family, a price list, users, customers, and many tickets that are
 * each invoiced. LoadAdditionalData runs these loaders after the base data exists. The Create
 * methods fill list fields that later loaders index into. The MAX_ counts are public fields, so
 * the constructor can override any of them from DataRanges.txt by field name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Factories.Impl;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Infrastructure.NHUtils;
using CALVILIO.POS.ServerCfgApplication.Services;
using log4net;
using CALVILIO.Stack.Persistence;
using CALVILIO.Common.System;
using CALVILIO.POS.Common;
using Company = CALVILIO.POS.Domain.Restaurant.Company;
using SystemSettings = CALVILIO.POS.Domain.SystemSettings;
using CALVILIO.POS.Domain.Security;


namespace CALVILIO.POS.ServerCfgApplication.DataLoaders
{
    public class LoadTestDataLoader : DefaultDataLoader
    {
        /// <summary>
        /// Resolved against the current working directory; each line has the form
        /// FIELD_NAME,number.
        /// </summary>
        public const string PARAMETERS_FILE = "DataRanges.txt";

        #region Campos y propiedades

        /// <summary>
        /// Public fields rather than constants so that UpdateNumberOfEntities can set them by
        /// reflection. LoadTickets indexes customers up to 98, so tickets need MAX_CUSTOMERS of at
        /// least 100.
        /// </summary>
        public int MAX_USERS = 5;
        public int MAX_FAMILIES = 10;
        public int MAX_CATEGORIES = 10;
        public int MAX_PRODUCTS = 500;
        public int MAX_PREDEFINED_NOTES = 10;
        public int MAX_TICKETS = 10000;
        public int MAX_TICKET_LINES = 10;
        public int MAX_CUSTOMERS = 100;

        /// <summary>
        /// Filled by the Create methods and read by the later loaders and LoadTickets.
        /// </summary>
        private PriceList priceList;
        private IList<User> users;
        private IList<Family> families;
        private IList<Category> categories;
        private IList<Product> products;
        private IList<Customer> customers;

        #endregion

        #region Constructor

        /// <summary>
        /// A missing file keeps the defaults. A line without a comma or with a non-numeric count
        /// throws here. The line "MAX_TICKETS, 200" sets MAX_TICKETS to 200, because both parts are
        /// trimmed.
        /// </summary>
        public LoadTestDataLoader(ILog logger, IDefaultVatProvider provider) : base(logger, provider)
        {
            if (!File.Exists(PARAMETERS_FILE)) return;

            ((IEnumerable<string>) File.ReadAllLines(PARAMETERS_FILE))
                .Select(x =>
                            {
                                var parameters = x.Split(new[] {','});
                                return new { Entity = parameters[0].Trim(), Number = Convert.ToInt32(parameters[1].Trim())};
                            }).Each(x => UpdateNumberOfEntities(x.Entity, x.Number));
        }

        #endregion

        /// <summary>
        /// GetField matches only public fields, by exact case-sensitive name, so unknown or
        /// misspelled names are ignored silently.
        /// </summary>
        private void UpdateNumberOfEntities(string entity, int number)
        {
            var field = GetType().GetField(entity);
            if (field == null) return;
            field.SetValue(this, number);
        }

        /// <summary>
        /// Builds MAX_USERS unsaved users, Usuario1 upward, all sharing the admin profile.
        /// </summary>
        private void CreateUsers()
        {
            var profile = Session.List<UserProfile>().Single(x => x.IsAdmin);

            users = new List<User>();
            for (var i = 0; i < MAX_USERS; i++)
            {
                var user = new User(string.Format("Usuario{0}", i + 1), "1")
                {
                    Profile = profile
                };
                users.Add(user);
            }
        }

        private void CreateCustomers()
        {
            customers = new List<Customer>();
            // Starts at 1, so the default MAX_CUSTOMERS of 100 yields 99 customers, numbered 1 to
            // 99.
            for (var i = 1; i < MAX_CUSTOMERS; i++)
            {
                var customer = new Customer(string.Format("Nombre Fiscal Customer {0}", i),
                                            string.Format("Cif:{0}{0}{0}{0}-X",i),
                                            new Address(string.Format("Ciudad:{0}", i), string.Empty, string.Empty, string.Empty));
                      
                customers.Add(customer);
            }
        }

        private void CreateFamilies()
        {
            families = new List<Family>();
            for (int i = 0; i < MAX_FAMILIES; i++)
            {
                var family = new Family(string.Format("Familia{0}", i + 1));
                families.Add(family);
            }
        }

        private void CreateCategories()
        {
            categories = new List<Category>();
            for (int i = 0; i < MAX_CATEGORIES; i++)
            {
                var category = new Category(string.Format("Categoría{0}", i + 1));
                categories.Add(category);
            }
        }

        /// <summary>
        /// Every product gets the VAT stored under identifier 3, which the base loader's VATs must
        /// already provide.
        /// </summary>
        private void CreateProducts()
        {
            var vat = Session.Get<Vat>(3);

            products = new List<Product>();
            for (int i = 0; i < MAX_PRODUCTS; i++)
            {
                var product = new Product(string.Format("Producto{0}", i + 1))
                {
                    Vat = vat
                };

                products.Add(product);
            }
        }

        /// <summary>
        /// Families and categories are saved before products reference them. Products come before
        /// prices, which use their ids. Users and customers come before the tickets that pick from
        /// them.
        /// </summary>
        protected override void LoadAdditionalData()
        {
            LoadFamilies();
            LoadCategories();
            LoadProducts();
            LoadPrices();
            LoadUsers();
            LoadCustomers();
            LoadTickets();
        }

        private void LoadTickets()
        {
            Logger.Info("Cargando tickets...");

            // Fixed identifiers are used here, relying on the base loader's POS and payment method
            // being stored under identifier 1.
            var pos = Session.Get<Pos>(1);
            var paymentMethod = Session.Get<PaymentMethod>(1);

            var rand = new Random();
            var factory = new TicketFactory();
            var vat = Session.Get<Vat>(3);
            var daysCount = 0;

            
            for (int i = 0; i < MAX_TICKETS; i++)
            {
                // Every 100 tickets, any open day is closed and a new one opened one day later
                // with an opening amount of 100. The default 10000 tickets therefore span 100 days
                // starting today.
                if (i % 100 == 0)
                {
                    if (pos.IsDayOpened)
                        pos.CloseDay(new CloseDayParams(users[0], pos.CurrentAmount, ""));

                    pos.OpenDay(users[0], SystemTime.Today().AddDays(daysCount), new Decimal(100));

                    daysCount++;
                }

                // Random.Next excludes its upper bound, so with MAX_USERS of 5 the user index runs
                // from 0 to 3; the product index below follows the same rule.
                var ticket = factory.CreateFor(pos.BusinessDay.Value, users[rand.Next(0, MAX_USERS - 1)], pos.PriceList);
                
                // Draws 1 to MAX_TICKET_LINES - 1 lines, 1 to 9 by default, each priced 1.25 with
                // the same VAT.
                var numberOfTicketLines = rand.Next(1, MAX_TICKET_LINES);
                for (int j = 0; j < numberOfTicketLines; j++)
                {
                    var product = products[rand.Next(0, MAX_PRODUCTS - 1)];
                    var soldProduct = new SoldProduct(product.Id, product.Name, 1.25M, vat.Id, vat.VatRate, vat.SurchargeRate, new ProductAttributes());
                    ticket.AddLine(users[rand.Next(0, MAX_USERS - 1)].Id, 1, soldProduct, rand.Next(1, 3));
                }

                if ( i < 50)//asignamos customers a los tickets
                {
                    // Only the customer id comes from the list. The other buyer fields are rebuilt
                    // from the ticket number i, and even values of i get the special discount.
                    ticket.SetBuyerCustomer(new BuyerCustomer(customers[rand.Next(99)].Id,
                                                              string.Format("Cif:{0}{0}{0}{0}-X", i),
                                                              string.Format("Nombre Fiscal Customer {0}",i),
                                                              string.Format("Nombre de Negocio Customer {0}",i),
                                                              0, //discount,
                                                              i%2 == 0 ? true : false, //specialDiscount,
                                                              new Address(string.Format("Ciudad:{0}", i), string.Empty, string.Empty, string.Empty)),
                                            ticket.PriceList,
                                            true);
                }



                Session.Save(ticket);

                // Each ticket is invoiced once in the basic invoice series, paid by a single
                // collection of its net amount.
                var systemSetting = UnitOfWork.CurrentSession.Get<SystemSettings>(1);
                var paidMethod = new[] { new CollectAmount(paymentMethod, ticket.Amount.Net, string.Empty) };
                var serie = systemSetting.BasicInvoiceSerie;
                var invoice = Invoice.Create(new CreateInvoiceParams(
                                                    serie.DocumentType, 
                                                    serie.GenerateSerialNumber, 
                                                    pos.BusinessDay.Value, 
                                                    pos, 
                                                    users[rand.Next(0, MAX_USERS - 1)], paidMethod), 
                    ticket);

                UnitOfWork.CurrentSession.Save(invoice);

            }

            // Closes the last day so the POS is saved with no day open.
            if (pos.IsDayOpened)
                pos.CloseDay(new CloseDayParams(users[0], pos.CurrentAmount, "preview"));

            Session.Save(pos);
        }

        private void LoadUsers()
        {
            Logger.Info("Cargando usuarios...");
            CreateUsers();
            Session.SaveAll(users.ToArray());
        }

        private void LoadCustomers()
        {
            Logger.Info("Cargando clientes...");
            CreateCustomers();
            Session.SaveAll(customers.ToArray());
        }

        private void LoadFamilies()
        {
            Logger.Info("Cargando familias...");
            CreateFamilies();
            Session.SaveAll(families.ToArray());
        }

        private void LoadCategories()
        {
            Logger.Info("Cargando categorias...");
            CreateCategories();
            Session.SaveAll(categories.ToArray());
        }

        /// <summary>
        /// Products are saved once, then get categories and a family, and are saved again. The loop
        /// bound calls rand.Next on every pass, so each product gets at most two categories.
        /// </summary>
        private void LoadProducts()
        {
            Logger.Info("Cargando productos...");
            CreateProducts();
            Session.SaveAll(products.ToArray());
            
            var rand = new Random();
            foreach (var product in products)
            {
                for (int i = 0; i < rand.Next(0, 3); i++)
                {
                    product.AddCategory(categories[rand.Next(0, MAX_CATEGORIES - 1)]);
                }
            }

            foreach (var product in products)
            { 
                product.Family = families[rand.Next(0, MAX_FAMILIES - 1)];
            }

            Session.SaveAll(products.ToArray());
        }

        /// <summary>
        /// Needs saved products because prices are keyed by product id. LoadTickets does not use
        /// this list; it passes pos.PriceList.
        /// </summary>
        private void LoadPrices()
        {
            priceList = new PriceList("Lista de precios", TicketType.Ticket);
            foreach (var product in products)
            {
                priceList.SetPrice(product.Id, 0, 8);
            }

            Session.Save(priceList);
        }
    }
}
