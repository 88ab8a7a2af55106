/*
 * Creates a delivery note from a stored ticket through the server bus, cancels it, and checks the
 * stored note and its cancellation against each other. Setup commits a point of sale, price list,
 * user, a single cash payment method and a ticket in its own transaction. The bus calls then run
 * on their own, and the final read opens a fresh unit of work. A random customer name tags this
 * run's documents in a database shared with other tests.
 */
using System;
using System.Linq;
using CALVILIO.POS.Bus;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Infrastructure.Configuration.Impl;
using CALVILIO.POS.Infrastructure.NHUtils;
using CALVILIO.Stack.Persistence;
using Castle.Windsor;
using NHibernate.Linq;
using Xunit;

namespace CALVILIO.POS.Server.Tests
{
    /// <summary>Delivery notes made and cancelled through the server's Bus over the test database.</summary>
    public class DeliveryNoteTests : IDisposable
    {
        private readonly IBus bus;

        public DeliveryNoteTests()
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
        public void A_delivery_note_cancelled_gets_a_note_that_gives_back_its_lines_and_payments_and_can_not_be_cancelled_twice()
        {
            int posId, userId, cashId, ticketId;
            // "Cliente " is eight characters, so Substring(8) below yields the six random
            // characters: "Cliente 1a2b3c" gives serie "A1a2b3c".
            var customer = "Cliente " + Guid.NewGuid().ToString("N").Substring(0, 6);
            using (UnitOfWork.Start())
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                var session = UnitOfWork.CurrentSession;
                var pos = new Pos("TPV " + customer) { Group = new PosGroup("Grupo") };
                var priceList = new PriceList("General " + customer, TicketType.Ticket);
                var user = new User("Cajero");
                // The server takes exactly one cash method; other tests' runs may have left more.
                var cashMethods = IoC.Resolve<IPaymentMethodRepository>().FindAll().Where(m => m.IsCash).ToList();
                // An existing cash method is reused; if there is none, a new one that gives change
                // is created.
                var cash = cashMethods.FirstOrDefault() ?? new PaymentMethod("Efectivo") { GiveChange = true, IncludeInBalance = true };
                cashMethods.Skip(1).ToList().ForEach(m => m.Delete());
                session.Save(pos.Group);
                session.Save(pos);
                session.Save(priceList);
                session.Save(user);
                session.Save(cash);
                var settings = IoC.Resolve<ISystemSettingsDAO>().Load();
                // The delivery note serie is set only when the system settings have none; an
                // existing serie is kept.
                if (settings.DeliveryNoteSerie == null)
                {
                    settings.DeliveryNoteSerie = new Serie(DocumentType.DeliveryNote, "A" + customer.Substring(8));
                    session.Save(settings.DeliveryNoteSerie);
                }
                var ticket = new Ticket(pos, user, DateTime.Today, priceList);
                ticket.SetBuyerCustomer(new BuyerCustomer(0, "B00000000", customer, customer, 0m, false, new Address("", "", "", "")), null, false);
                // Two coffees at 1.50 plus one toast at 2.25 make 5.25, the total the note must
                // carry.
                ticket.AddLine(user.Id, 0, new SoldProduct(1, "Café", 1.50m, 1, 0.10m, 0m, new Domain.Catalogue.ProductAttributes()), 2m, null, null, false)
                    .UnitCostPrice = 0.40m;
                ticket.AddLine(user.Id, 0, new SoldProduct(2, "Tostada", 2.25m, 1, 0.10m, 0m, new Domain.Catalogue.ProductAttributes()), 1m, null, null, false)
                    .UnitCostPrice = 0.80m;
                session.Save(ticket);
                tx.Commit();
                posId = pos.Id;
                userId = user.Id;
                cashId = cash.Id;
                ticketId = ticket.Id;
            }

            var create = ServerEnvironment.Request<CreateDeliveryNoteRequest>();
            create.TicketId = ticketId;
            create.PosId = posId;
            create.UserId = userId;
            // Paying 10 in cash against a prepayment of 5 leaves 5 in change.
            create.PrepayAmount = 5m;
            create.Payments = new[] { new PaymentDTO { MethodId = cashId, Amount = 10m, IsCash = true, GiveChange = true } };
            var sale = ServerEnvironment.Response<CreateDeliveryNoteResponse>(bus.Process(create)).Sale;
            Assert.Equal(5m, sale.ChangeAmount);

            var cancel = ServerEnvironment.Request<CancelDeliveryNotesRequest>();
            cancel.DeliveryNoteIds = new[] { sale.DocumentId };
            cancel.PosId = posId;
            cancel.UserId = userId;
            ServerEnvironment.Response<CancelDeliveryNotesResponse>(bus.Process(cancel));

            using (UnitOfWork.Start())
            {
                var original = IoC.Resolve<IDeliveryNoteRepository>().FindById(sale.DocumentId);
                // The cancellation is the later note for this run's customer. Filtering by id in
                // the query and by customer in memory picks it out from other tests' notes.
                var cancellation = UnitOfWork.CurrentSession.Query<DeliveryNote>().Where(n => n.Id > original.Id).ToList()
                    .Single(n => n.Customer.FiscalName == customer);
                // Both notes end up frozen, and the cancellation mirrors the original: 5.25 total
                // and 5 paid become -5.25 and -5.
                Assert.True(original.IsFrozen && cancellation.IsFrozen);
                Assert.Equal(5.25m, original.Amount.Total);
                Assert.Equal(-5.25m, cancellation.Amount.Total);
                Assert.Equal(5m, original.Payments.Amount);
                Assert.Equal(-5m, cancellation.Payments.Amount);
            }
            // Cancelling the same note a second time comes back as an ErrorMessage.
            Assert.IsType<ErrorMessage>(bus.Process(cancel));
        }
    }
}
