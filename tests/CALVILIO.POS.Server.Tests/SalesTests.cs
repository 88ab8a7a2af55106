/*
 * Runs a till sale end to end through the in-process Bus. It creates a ticket for a point of sale,
 * adds two lines and closes the ticket with a cash payment. It then reads the stored invoice back.
 * Setup commits the point of sale, user, cash method and basic invoice series first, so the
 * handlers find them in the database. The test depends on the order create, add, close because
 * each request needs the ticket id returned by the first.
 */
using System;
using System.Linq;
using CALVILIO.POS.Bus;
using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Infrastructure.Configuration.Impl;
using CALVILIO.POS.Infrastructure.NHUtils;
using CALVILIO.Stack.Persistence;
using Castle.Windsor;
using Xunit;

namespace CALVILIO.POS.Server.Tests
{
    /// <summary>The till's jobs, sent through the server's Bus over the test database.</summary>
    public class SalesTests : IDisposable
    {
        private readonly IBus bus;

        public SalesTests()
        {
            ServerEnvironment.Prepare();
            ServerEnvironment.EnsureSchema();
            IoC.InitializeFromTest(new WindsorContainer(), new HibernateSettingsStore().Load().ToNHibernateConfiguration());
            bus = IoC.Resolve<IBus>();
        }

        public void Dispose()
        {
            if (IoC.Container != null)
                IoC.Dispose();
        }

        [Fact]
        public void Lines_added_to_a_new_ticket_and_the_ticket_closed_give_a_basic_invoice_of_their_total()
        {
            int posId, userId, cashId;
            using (UnitOfWork.Start())
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                var session = UnitOfWork.CurrentSession;
                var suffix = Guid.NewGuid().ToString("N").Substring(0, 6);
                // The group, warehouse and default price list are saved before the point of sale
                // that references them.
                var pos = new Pos("TPV " + suffix)
                    {
                        Group = new PosGroup("Grupo"),
                        Warehouse = new Domain.Warehouse.Warehouse("Almacén " + suffix, new Address("", "", "", "")),
                        DefaultPriceList = new PriceList("General " + suffix, TicketType.Ticket)
                    };
                session.Save(pos.Group);
                session.Save(pos.Warehouse);
                session.Save(pos.DefaultPriceList);
                session.Save(pos);
                var user = new User("Cajero");
                session.Save(user);
                // An existing cash method from an earlier test is reused, and a new one that gives
                // change is created only if none exists.
                var cash = IoC.Resolve<IPaymentMethodRepository>().FindAll().FirstOrDefault(x => x.IsCash)
                    ?? new PaymentMethod("Efectivo " + suffix) { GiveChange = true, IncludeInBalance = true };
                session.SaveOrUpdate(cash);
                var settings = IoC.Resolve<ISystemSettingsDAO>().Load();
                // A basic invoice series is set only when the stored settings lack one, so closing
                // the ticket has a series to number from.
                if (settings.BasicInvoiceSerie == null)
                {
                    settings.BasicInvoiceSerie = new Serie(DocumentType.BasicInvoice, "T" + suffix);
                    session.Save(settings.BasicInvoiceSerie);
                }
                tx.Commit();
                posId = pos.Id;
                userId = user.Id;
                cashId = cash.Id;
            }

            // Each request carries a sender whose version matches the server's, as Request builds
            // it.
            var create = ServerEnvironment.Request<CreateTicketForPosRequest>();
            create.PosId = posId;
            create.UserId = userId;
            var ticket = ServerEnvironment.Response<CreateTicketForPosResponse>(bus.Process(create)).Ticket;
            foreach (var line in new[] { Tuple.Create("Café con leche", 1.50m, 2m), Tuple.Create("Tostada", 2.25m, 1m) })
            {
                var add = ServerEnvironment.Request<AddTicketLineRequest>();
                add.TicketId = ticket.Id;
                add.PosId = posId;
                add.UserId = userId;
                add.PriceListId = ticket.PriceList.Id;
                add.Quantity = line.Item3;
                // Both lines use product id 1 with different names and prices, and a 10% rate.
                add.Product = new SoldProductDTO { Id = 1, Name = line.Item1, Price = line.Item2, VatId = 1, VatRate = 0.10m, Attributes = new ProductAttributesDTO() };
                ServerEnvironment.Response<AddTicketLineResponse>(bus.Process(add));
            }
            var close = ServerEnvironment.Request<CloseTicketRequest>();
            close.TicketId = ticket.Id;
            // A payment of 10 against a total of 2 × 1.50 + 2.25 = 5.25 must return 4.75 in
            // change.
            close.Params = new CreateInvoiceParamsDTO { PosId = posId, UserId = userId, Payments = new[] { new PaymentDTO { MethodId = cashId, Amount = 10m } } };
            var sale = ServerEnvironment.Response<CloseTicketResponse>(bus.Process(close)).Sale;

            Assert.Equal(5.25m, sale.NetAmount);
            Assert.Equal(4.75m, sale.ChangeAmount);
            // A new unit of work reads the invoice as committed by the close handler.
            using (UnitOfWork.Start())
            {
                var invoice = IoC.Resolve<IInvoiceRepository>().FindById(sale.DocumentId);
                Assert.Equal(DocumentType.BasicInvoice, invoice.Type);
                Assert.Equal(5.25m, invoice.Amount.Total);
                Assert.Equal(new[] { ticket.Id }, invoice.GetTicketIds());
            }
        }
    }
}
