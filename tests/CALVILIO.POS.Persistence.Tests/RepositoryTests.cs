/*
 * Exercises the NHibernate repositories against a real database that a collection fixture drops,
 * recreates and wires once, shared by every test in the "repositories" collection. Each test
 * writes its data in one committed transaction through InTransaction, then reads it back in a
 * second one, so the checks see rows as stored rather than objects still held by the first
 * session. The database is not reset between tests, so each test uses its own user names, series
 * and codes, and NewTicket reuses the Vat it finds instead of creating it again.
 */
using System;
using System.Linq;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Infrastructure.DB.Impl;
using CALVILIO.POS.Infrastructure.NHUtils;
using CALVILIO.POS.Persistence.Repositories;
using CALVILIO.POS.Persistence.Services.Impl;
using CALVILIO.Stack.Persistence;
using NHibernate.Event;
using Xunit;

namespace CALVILIO.POS.Persistence.Tests
{
    /// <summary>A database made by the creator once for the repository tests, with the unit of work over it.</summary>
    public class RepositoryDatabase : IDisposable
    {
        /// <summary>
        /// Name of the database this fixture drops and rebuilds; the constructor drops it first, so
        /// nothing else should keep data in it.
        /// </summary>
        public const string DB = "calvilio_persistence_repositories";

        public RepositoryDatabase()
        {
            // Dropping first means each run starts from the schema the creator builds, not from
            // rows a previous run left.
            DatabaseTests.DropDatabase(DB);
            var settings = DatabaseTests.Settings(DB);
            new DBCreator().CreateFrom(settings);
            // The unit-of-work factory is static, so it must be configured here before any test
            // calls UnitOfWork.Start; the listener passed in runs after each entity is loaded.
            new UnitOfWorkConfigurator().Configure(settings.ToNHibernateConfiguration(),
                new IPostLoadEventListener[] { new AdminProfilePostLoadListener(new NHCustomPermissionRepository()) });
        }

        public void Dispose()
        {
            // Releases the static factory so a later fixture can configure it again.
            UnitOfWork.DisposeUnitOfWorkFactory();
        }
    }

    /// <summary>
    /// xUnit builds one RepositoryDatabase for every class marked with this collection name, runs
    /// those classes one after another, and disposes it at the end.
    /// </summary>
    [CollectionDefinition("repositories")]
    public class RepositoryCollection : ICollectionFixture<RepositoryDatabase>
    {
    }

    [Collection("repositories")]
    public class RepositoryTests
    {
        /// <summary>
        /// Runs the work in its own unit of work and transaction and commits only after the work
        /// returns; if the work or the commit throws, the exception passes out to the caller and
        /// the transaction is disposed without being committed.
        /// </summary>
        private static T InTransaction<T>(Func<T> work)
        {
            using (UnitOfWork.Start())
            using (var transaction = UnitOfWork.Current.BeginTransaction())
            {
                var result = work();
                transaction.Commit();
                return result;
            }
        }

        /// <summary>
        /// Saves into the current session and hands back the same instance, so setup can save
        /// objects inline, even inside object initialisers; it only works inside InTransaction.
        /// </summary>
        private static T Saved<T>(T entity)
        {
            UnitOfWork.CurrentSession.Save(entity);
            return entity;
        }

        private static Ticket NewTicket(string user)
        {
            // The Vat with id 21 is looked up first because an earlier test in the shared database
            // may already have saved it, so it is created only once across the tests.
            var vat = UnitOfWork.CurrentSession.Get<Vat>(21) ?? Saved(new Vat(21, "General", 0.21m, 0.052m));
            // Each call makes its own point of sale, named after the user, with a new price list
            // as its default.
            var pos = Saved(new Pos("POS " + user) { DefaultPriceList = Saved(new PriceList("General", TicketType.Ticket)) });
            var ticket = new TicketRepositoryHelper().Create(pos, Saved(new User(user)));
            // Two coffees at 1.21 make the 2.42 total that the tests expect on tickets, invoices
            // and delivery notes built from this ticket.
            ticket.AddLine(0, 0, new SoldProduct(1, "Coffee", 1.21m, vat.Id, vat.VatRate, vat.SurchargeRate, new ProductAttributes()), 2, null, null, false);
            return ticket;
        }

        private class TicketRepositoryHelper
        {
            public Ticket Create(Pos pos, User user)
            {
                return new NHTicketRepository(new NHCustomerRepository()).CreateFor(pos, user);
            }
        }

        /// <summary>
        /// Builds invoice parameters with the given serie and number as the serial number and no
        /// collected amounts; their save step adds the invoice through NHInvoiceRepository.
        /// </summary>
        private static CreateInvoiceParams InvoiceParams(Ticket ticket, string serie, int number)
        {
            return new CreateInvoiceParams(DocumentType.BasicInvoice, () => new SerialNumber(serie, number), ticket.BusinessDay, ticket.Pos,
                ticket.OpenerUser, new CollectAmount[0]).SaveUsing(new NHInvoiceRepository().Add);
        }

        [Fact]
        public void InvoicesAreFoundBySerialNumberAndTicket_KeepTheirAmounts_AndClashOnANumberTaken()
        {
            // Setup: one ticket, invoice INV 1 for it, and refund REF 1 of that invoice; the
            // ticket and invoice ids are returned for the read-back transaction.
            var ids = InTransaction(() =>
            {
                var ticket = NewTicket("invoicing");
                var invoice = Invoice.Create(InvoiceParams(ticket, "INV", 1), ticket);
                Invoice.Refund(new CreateRefundParams(DocumentType.BasicRefund, () => new SerialNumber("REF", 1), ticket.BusinessDay, ticket.Pos,
                    ticket.OpenerUser, null).SaveUsing(new NHInvoiceRepository().Add), invoice);
                return new[] { ticket.Id, invoice.Id };
            });

            InTransaction(() =>
            {
                var repository = new NHInvoiceRepository();
                var invoice = repository.FindBySerialNumber("INV", 1, InvoiceProfile.None);
                Assert.Equal(ids[1], invoice.Id);
                // The invoice carries the ticket's 2.42, and its refund carries the same amount
                // negated.
                Assert.Equal(2.42m, invoice.Amount.Total);
                Assert.Equal(new[] { ids[0] }, invoice.GetTicketIds().ToArray());
                Assert.Equal(ids[1], repository.FindByTicketId(ids[0], CALVILIO.POS.Common.Documents.InvoiceProfile.None).Id);
                var refund = repository.FindRefundsOf(invoice).Single();
                Assert.Equal(-2.42m, refund.Amount.Total);
                Assert.Equal(ids[0], new NHTicketRepository(null).FindBySerialNumber("INV", 1, InvoiceProfile.None).Id);
                // Checked in raw SQL rather than through the mapping: after the invoice and its
                // refund, two InvoiceItem rows point at the one ticket.
                Assert.Equal(2, UnitOfWork.CurrentSession.CreateSQLQuery("select 1 from InvoiceItem where TicketId = :ticketId")
                    .SetParameter("ticketId", ids[0]).List().Count);
                return 0;
            });

            // A second invoice numbered INV 1 must fail. The exception text is searched for the
            // name of the Invoice uniqueness constraint, so no other kind of failure passes the
            // check.
            var error = Assert.ThrowsAny<Exception>(() => InTransaction(() =>
            {
                var ticket = NewTicket("clash");
                return Invoice.Create(InvoiceParams(ticket, "INV", 1), ticket);
            }));
            Assert.Contains("UQ__Invoice", error.ToString());
        }

        [Fact]
        public void DeliveryNoteInvoicesHandOutTheirNotes_AndTheSerieKnowsItsHighestNumber()
        {
            // Invoices a delivery note numbered DN 7 instead of the ticket itself, so the invoice
            // item points at the note.
            var noteId = InTransaction(() =>
            {
                var ticket = NewTicket("notes");
                var note = DeliveryNote.Create(new CreateDeliveryNoteParams(() => new SerialNumber("DN", 7), ticket.Pos, ticket.OpenerUser,
                    ticket.BusinessDay, null, 0m).SaveUsing(n => UnitOfWork.CurrentSession.Save(n)), ticket);
                Invoice.Create(InvoiceParams(ticket, "DNI", 1), new[] { note });
                return note.Id;
            });

            InTransaction(() =>
            {
                var invoice = new NHInvoiceRepository().FindBySerialNumber("DNI", 1, InvoiceProfile.None);
                Assert.Equal(noteId, invoice.Items.Cast<DeliveryNote>().Single().Id);
                Assert.Equal(2.42m, invoice.Amount.Total);
                // The note must be stored as an invoice item of type 'D', keyed by the note's own
                // id.
                Assert.NotNull(UnitOfWork.CurrentSession.CreateSQLQuery("select 1 from InvoiceItem where ItemId = :noteId and ItemType = 'D'")
                    .SetParameter("noteId", noteId).UniqueResult());
                // So far DN holds only number 7, so its highest number is 7; a serie with no
                // documents yields 0.
                Assert.Equal(7, new NHSerieRepository(new QueryProvider()).GetMaxExistingNumber("DN"));
                Assert.Equal(0, new NHSerieRepository(new QueryProvider()).GetMaxExistingNumber("NONE"));
                return 0;
            });
        }

        [Fact]
        public void OpenTicketsAreListedPerUserUntilFrozen()
        {
            var userId = InTransaction(() => NewTicket("opened").OpenerUser.Id);
            InTransaction(() =>
            {
                var repository = new NHTicketRepository(null);
                var opened = repository.FindOpened(UnitOfWork.CurrentSession.Get<User>(userId)).Single();
                Assert.Equal(2.42m, opened.NetAmount);
                // In the list of open tickets, OpenerUser is the user's name as text, not the User
                // entity.
                Assert.Equal("opened", opened.OpenerUser);
                // Freezing the ticket through the copy loaded for modification, then committing,
                // takes it out of the list that the next transaction reads.
                repository.GetForModification(opened.Id).Freeze();
                return 0;
            });
            Assert.Empty(InTransaction(() => new NHTicketRepository(null).FindOpened(UnitOfWork.CurrentSession.Get<User>(userId))));
        }

        [Fact]
        public void ProductQueriesSkipDeletedProducts()
        {
            // Two products traced by lot: one is put in a category, the other is deleted through
            // the repository straight after it is saved.
            var ids = InTransaction(() =>
            {
                var category = Saved(new Category("Drinks"));
                var lot = Saved(new Product("Wine") { PriceLookUpCode = "77", HasTraceability = true, TraceabilityMode = TraceabilityMode.ByLot });
                lot.AddCategory(category);
                var deleted = Saved(new Product("Old wine") { PriceLookUpCode = "78", HasTraceability = true, TraceabilityMode = TraceabilityMode.ByLot });
                new NHProductRepository().Delete(deleted);
                return new[] { lot.Id, deleted.Id, category.Id };
            });

            InTransaction(() =>
            {
                var repository = new NHProductRepository();
                Assert.Equal(ids[0], repository.FindByPriceLookUpCode("77").Id);
                Assert.Null(repository.FindByPriceLookUpCode("77", 0).Price);
                Assert.Null(repository.FindByPriceLookUpCode("78"));
                Assert.Contains(repository.FindForLots(), p => p.Id == ids[0]);
                Assert.DoesNotContain(repository.FindForLots(), p => p.Id == ids[1]);
                Assert.DoesNotContain(repository.FindAll(), p => p.Id == ids[1]);
                // Delete keeps the row: FindById still returns the deleted product, while the
                // code, lot, list and category lookups leave it out.
                Assert.NotNull(repository.FindById(ids[1]));
                Assert.Equal(ids[0], repository.FindByCategory(UnitOfWork.CurrentSession.Get<Category>(ids[2])).Single().Id);
                var product = repository.FindById(ids[0]);
                var lotRepository = new NHLotRepository();
                // Asking twice for lot L1 of the same product in one session returns one instance,
                // so the second call finds the lot the first call created.
                Assert.Same(lotRepository.GetOrCreate("L1", product), lotRepository.GetOrCreate("L1", product));
                return 0;
            });
        }

        [Fact]
        public void CustomersAreFoundByTextCardOfferAndMailingConsent()
        {
            var offerId = InTransaction(() =>
            {
                var offer = Saved(new Offer(DateTime.Today, DateTime.Today, "O1", "Two for one", new DiscountStrategy(new[] { 1, 2 }, 2, 0.5m)));
                // Only this customer has SendMailing set; the other one has an email as well, so
                // FindAllForEmailing must filter on consent, not on having an address.
                var customer = Saved(new Customer("Zumos Ramírez SL", "B123", new Address("", "", "", "")) { CardNumber = "C-9", Email = "z@x.example", SendMailing = true });
                customer.SetOffers(new[] { offer });
                Saved(new Customer("Other", "B999", new Address("", "", "", "")) { Email = "o@x.example" });
                return offer.Id;
            });

            InTransaction(() =>
            {
                var repository = new NHCustomerRepository();
                // Upper case with an accented letter still matches "Ramírez", so the text search
                // ignores case for that letter too.
                Assert.Equal("B123", repository.FindByText("RAMÍREZ").Single().Cif);
                Assert.Equal("B123", repository.FindByCardNumber("C-9").Cif);
                Assert.Equal("B123", repository.FindAllForEmailing().Single().Cif);
                var offer = new NHOfferRepository().FindById(offerId);
                // The discount strategy's product ids survive the save and the reload.
                Assert.Equal(new[] { 1, 2 }, offer.Strategy.As<DiscountStrategy>().ProductIds);
                Assert.Equal("B123", repository.FindByOffer(offer).Single().Cif);
                return 0;
            });
        }

        [Fact]
        public void PurchaseOrdersStayUndeliveredWhileALineLacksGoods()
        {
            var ids = InTransaction(() =>
            {
                var supplier = Saved(new Supplier { FiscalName = "Supplier" });
                var warehouse = Saved(new Warehouse("Main", new Address("", "", "", "")));
                var product = new PurchasedProduct(1, "Flour", 1, 0.1m, 0m, 1m, new ProductAttributes());
                var pending = new PurchaseOrder { Supplier = supplier, Warehouse = warehouse };
                pending.AddLine(product, 10, 4, 1m, 0, 0);
                var done = new PurchaseOrder { Supplier = supplier, Warehouse = warehouse };
                done.AddLine(product, 10, 10, 1m, 0, 0);
                Saved(pending);
                Saved(done);
                return new[] { supplier.Id, warehouse.Id, pending.Id, pending.Lines.Single().Id };
            });

            InTransaction(() =>
            {
                var repository = new NHPurchaseOrderRepository();
                var warehouse = UnitOfWork.CurrentSession.Get<Warehouse>(ids[1]);
                Assert.Equal(ids[2], repository.FindUndeliveredOrdersBy(UnitOfWork.CurrentSession.Get<Supplier>(ids[0]), warehouse).Single().Id);
                Assert.Equal(ids[2], repository.FindByLineId(ids[3]).Id);
                // Once orders are stored against the warehouse, CanDelete refuses it.
                Assert.False(new NHWarehouseRepository().CanDelete(warehouse.Id));
                return 0;
            });
        }
    }
}
