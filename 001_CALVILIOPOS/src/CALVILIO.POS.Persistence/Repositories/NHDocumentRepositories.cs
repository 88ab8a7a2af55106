/*
 * Repositories for sales documents and tickets: lookups by ticket, id or business day, and
 * DeleteBefore methods that purge past days. Every purge goes through DeleteWhere, which loads
 * each matching entity and deletes it through the session, so mapped collections are removed along
 * with it. Invoice deletion runs in two passes with a flush between them, so refunds leave before
 * the invoices they refer to. The ticket repository finds a ticket by serial number through the
 * invoice repository and returns the ticket of the invoice's first item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.Common.System;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.ScaleSystem;
using CALVILIO.Stack.Repositories;
using NHibernate;
using NHibernate.Linq;

namespace CALVILIO.POS.Persistence.Repositories
{
    public class NHCancellationRepository : NHRepository<Cancellation>, ICancellationRepository
    {
        public Cancellation FindByTicketId(int ticketId)
        {
            // Returns the first cancellation found for the ticket, or null when none exists.
            return Session.Query<Cancellation>().FirstOrDefault(x => x.Ticket.Id == ticketId);
        }

        public void DeleteBefore(DateTime date)
        {
            // The comparison is strict, so the cancellations of the given business day itself are
            // kept.
            Session.DeleteWhere<Cancellation>(x => x.BusinessDay < date);
        }
    }

    public class NHDeliveryNoteRepository : NHRepository<DeliveryNote>, IDeliveryNoteRepository
    {
        public DeliveryNote[] FindByIds(IEnumerable<int> ids)
        {
            var list = ids.Distinct().ToArray();
            // Unlike the invoice lookup below, these notes come back sorted by id.
            return Session.Query<DeliveryNote>().Where(x => list.Contains(x.Id)).OrderBy(x => x.Id).ToArray();
        }

        public DeliveryNote FindByTicketId(int ticketId)
        {
            return Session.Query<DeliveryNote>().FirstOrDefault(x => x.Ticket.Id == ticketId);
        }

        public DeliveryNote[] FindByBusinessDay(DateTime businessDay)
        {
            // The argument's time of day is dropped, so only rows whose BusinessDay equals that
            // day's midnight are returned.
            return Session.Query<DeliveryNote>().Where(x => x.BusinessDay == businessDay.Date).OrderBy(x => x.Id).ToArray();
        }

        public void DeleteBefore(DateTime date)
        {
            Session.DeleteWhere<DeliveryNote>(x => x.BusinessDay < date);
        }
    }

    public class NHInvoiceRepository : NHRepository<Invoice>, IInvoiceRepository
    {
        public void Add(Invoice invoice)
        {
            // Save stores a new invoice; it does not update an invoice that is already stored.
            Session.Save(invoice);
        }

        public IList<Invoice> FindByIds(IEnumerable<int> ids)
        {
            var list = ids.Distinct().ToArray();
            // Duplicates are removed before the IN query, and the list comes back unordered.
            return Session.Query<Invoice>().Where(x => list.Contains(x.Id)).ToList();
        }

        public IList<Invoice> FindByBusinessDay(DateTime businessDay)
        {
            return Session.Query<Invoice>().Where(x => x.BusinessDay == businessDay.Date).OrderBy(x => x.Id).ToList();
        }

        /// <summary>The invoice with the serial number; the serie's name alone tells a training serie from a real one.</summary>
        // Invoices keep no profile of their own (see FindByTicketId), so any profile finds it.
        public Invoice FindBySerialNumber(string serieName, int number, CALVILIO.POS.Common.Documents.InvoiceProfile profile)
        {
            // Matches on serie name and number only, so a training serie and a real one can share
            // numbers only if their names differ.
            return Session.Query<Invoice>().FirstOrDefault(x => x.SerialNumber.SerieName == serieName && x.SerialNumber.Number == number);
        }

        /// <summary>The invoice (or the refund, as asked) that bills the ticket.</summary>
        // The last (non-refund) invoice made from the ticket; invoices keep no profile of their own, so any profile finds it.
        public Invoice FindByTicketId(int ticketId, CALVILIO.POS.Common.Documents.InvoiceProfile profile)
        {
            // Ordering by id descending with a single result keeps only the latest invoice even
            // when the join repeats it once per matching item; no match gives null.
            return Session.CreateQuery("select i from Invoice i join i.items it where it.Ticket.Id = :ticket and it.IsRefund = :refund order by i.id desc")
                .SetInt32("ticket", ticketId)
                .SetBoolean("refund", false)
                .SetMaxResults(1)
                .UniqueResult<Invoice>();
        }

        /// <summary>Simplified invoices (tickets) of the days up to the date, not yet turned into other documents.</summary>
        public IList<Invoice> FindNonMigratedUpTo(DateTime date)
        {
            // Selection is by business day and document type alone: every Ticket or
            // TicketShortened invoice up to and including the date's day, oldest id first.
            return Session.Query<Invoice>()
                .Where(x => x.BusinessDay <= date.Date && (x.Type == DocumentType.Ticket || x.Type == DocumentType.TicketShortened))
                .OrderBy(x => x.Id)
                .ToList();
        }

        public IList<Invoice> FindRefundsOf(Invoice invoice)
        {
            // The invoice is compared as an entity, while the overload below compares the related
            // invoice's id.
            return Session.Query<Invoice>().Where(x => x.RelatedInvoice == invoice).ToList();
        }

        public IList<Invoice> FindRefundsOf(int invoiceId)
        {
            return Session.Query<Invoice>().Where(x => x.RelatedInvoice.Id == invoiceId).ToList();
        }

        public void DeleteBefore(DateTime date)
        {
            // Refunds go before the invoices they refer to.
            Session.DeleteWhere<Invoice>(x => x.BusinessDay < date && x.RelatedInvoice != null);
            // Flushing sends the refund deletions to the database before the second pass loads the
            // invoices, so that pass finds only the invoices that are left.
            Session.Flush();
            // The second pass removes every remaining invoice before the date, including those
            // that were referred to by the refunds just deleted.
            Session.DeleteWhere<Invoice>(x => x.BusinessDay < date);
        }
    }

    public class NHSalesOrderRepository : NHRepository<SalesOrder>, ISalesOrderRepository
    {
        public void Add(SalesOrder order)
        {
            Session.Save(order);
        }

        public SalesOrder GetById(int id)
        {
            // Get returns null when no order has that id.
            return Session.Get<SalesOrder>(id);
        }

        public SalesOrder GetByTicketId(int ticketId)
        {
            // Returns the first order made from the ticket, or null.
            return Session.Query<SalesOrder>().FirstOrDefault(x => x.Ticket.Id == ticketId);
        }

        public IList<SalesOrder> FindByBusinessDay(DateTime businessDay)
        {
            return Session.Query<SalesOrder>().Where(x => x.BusinessDay == businessDay.Date).OrderBy(x => x.Id).ToList();
        }

        public void DeleteBefore(DateTime date)
        {
            Session.DeleteWhere<SalesOrder>(x => x.BusinessDay < date);
        }
    }

    public class NHTicketRepository : NHRepository<Ticket>, ITicketRepository
    {
        public NHTicketRepository(ICustomerRepository customerRepository)
        {
            // The customer repository is injected by whoever builds this repository and is kept
            // for the lifetime of the instance.
            CustomerRepository = customerRepository;
        }

        public ICustomerRepository CustomerRepository { get; private set; }

        /// <summary>A new ticket of the point of sale's business day (today when its day is not open) and price list, stored.</summary>
        public Ticket CreateFor(Pos pos, User user)
        {
            // A till with no open business day gets today's date from SystemTime, which lets
            // callers control the clock.
            var ticket = new Ticket(pos, user, pos.BusinessDay ?? SystemTime.Today(), pos.PriceList);
            Session.Save(ticket);
            return ticket;
        }

        /// <summary>The ticket, locked against other requests until the transaction ends.</summary>
        public Ticket GetForModification(int id)
        {
            return Session.Get<Ticket>(id, LockMode.Upgrade);
        }

        public Ticket GetForReadOnly(int id)
        {
            // A plain Get without a lock, so concurrent requests may read and change the same
            // ticket.
            return Session.Get<Ticket>(id);
        }

        /// <summary>Tickets still open (not frozen) with lines, of the user when an id is given (0 for all).</summary>
        public IList<OpenTicket> FindOpened(CALVILIO.POS.Common.Maybe<User> user)
        {
            // An empty Maybe gives 0, which leaves the user filter out; a user whose Id is 0 lists
            // every user's tickets too.
            var userId = user.HasValue ? user.GetValueOr((User)null).Id : 0;
            // For user 7 the query ends in "and t.OpenerUser.id = :user order by t.CreationDate";
            // the parameter is set only when the clause exists, and results are listed oldest
            // first.
            var query = Session.CreateQuery("select t from Ticket t where t.IsFrozen = false and exists elements(t.lines)"
                                            + (userId != 0 ? " and t.OpenerUser.id = :user" : "") + " order by t.CreationDate");
            if (userId != 0)
                query.SetInt32("user", userId);
            // Each ticket is flattened into a row of names and the net amount, so callers get no
            // live entities.
            return query.List<Ticket>().Select(t => (OpenTicket)new OpenTicketRow(t)).ToList();
        }

        /// <summary>The ticket billed by the invoice with the serial number.</summary>
        public Ticket FindBySerialNumber(string serieName, int number, CALVILIO.POS.Common.Documents.InvoiceProfile profile)
        {
            // A new invoice repository is created on each call; a missing invoice gives a null
            // ticket.
            var invoice = new NHInvoiceRepository().FindBySerialNumber(serieName, number, profile);
            // Takes the ticket of the invoice's first item; an invoice with no items also gives
            // null.
            return invoice == null ? null : invoice.Items.Select(x => x.Ticket).FirstOrDefault();
        }

        public void DeleteBefore(DateTime date)
        {
            Session.DeleteWhere<Ticket>(x => x.BusinessDay < date);
        }

        private class OpenTicketRow : OpenTicket
        {
            public OpenTicketRow(Ticket ticket)
            {
                Id = ticket.Id;
                CreationDate = ticket.CreationDate;
                // Each missing reference becomes a null name instead of throwing.
                OpenerUser = ticket.OpenerUser != null ? ticket.OpenerUser.Name : null;
                CustomerFiscalName = ticket.Customer != null ? ticket.Customer.FiscalName : null;
                PriceListName = ticket.PriceList != null ? ticket.PriceList.Name : null;
                NetAmount = ticket.Amount.Net;
            }
        }
    }

    public class NHScaleSaleItemRepository : NHRepository<ScaleSaleItem>, IScaleSaleItemRepository
    {
        public IList<ScaleSaleItem> GetByScaleAndTicket(string scale, string ticket)
        {
            // Scale and ticket are matched as plain strings, and the items come back in id order.
            return Session.Query<ScaleSaleItem>().Where(x => x.Scale == scale && x.Ticket == ticket).OrderBy(x => x.Id).ToList();
        }

        public void UpdateSale(ScaleSaleItem[] items)
        {
            // Each item is saved or updated on its own; a null array throws before anything is
            // stored.
            foreach (var item in items)
                Session.SaveOrUpdate(item);
        }

        public void DeleteBefore(DateTime date)
        {
            // Unlike the other purges, this one cuts by CreationDate, not by business day.
            Session.DeleteWhere<ScaleSaleItem>(x => x.CreationDate < date);
        }
    }
}
