/*
 * Holds several small domain models: configurable action lists for a display profile, a bulk
 * emailing that sends to customers in batches and records each delivery's outcome, and the scale
 * system's key layout and ticket lines. An Emailing is driven by calling Start with customers,
 * then SendBatch repeatedly until its state becomes Finished or, after Cancel, Cancelled. Each
 * SendBatch builds one HTML message per pending delivery and marks the delivery with the send time
 * and any error. A ScaleCounter maps table, row and column positions to products and turns a row
 * and column into a key code, while ScaleSaleItem exposes a scale ticket line through
 * IProductLookUpInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using CALVILIO.Common.System;
using CALVILIO.POS.Common;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;

namespace CALVILIO.POS.Domain.Display
{
    public abstract class ActionDisplayProfile : Entity<ActionDisplayProfile>
    {
        private IList<string> quickActions = new List<string>();
        private IList<string> commonActions = new List<string>();
        private IList<string> otherActions = new List<string>();

        public virtual string Name { get; set; }
        public virtual IEnumerable<string> QuickActions { get { return quickActions; } }
        public virtual IEnumerable<string> CommonActions { get { return commonActions; } }
        public virtual IEnumerable<string> OtherActions { get { return otherActions; } }

        /// <summary>
        /// Each list is cleared and refilled in place rather than replaced, so the enumerables
        /// returned by the properties stay the same objects; a null argument leaves that list
        /// empty.
        /// </summary>
        public virtual void SetActions(IEnumerable<string> quick, IEnumerable<string> common, IEnumerable<string> other)
        {
            Fill(quickActions, quick);
            Fill(commonActions, common);
            Fill(otherActions, other);
        }

        private static void Fill(IList<string> list, IEnumerable<string> values)
        {
            list.Clear();
            foreach (var value in values ?? Enumerable.Empty<string>())
                list.Add(value);
        }
    }

    public class PCActionDisplayProfile : ActionDisplayProfile
    {
    }
}

namespace CALVILIO.POS.Domain.Mailing
{
    using CALVILIO.POS.Common.Mailing;

    public class EmailDelivery
    {
        protected EmailDelivery()
        {
        }

        public EmailDelivery(string customerFiscalName, string customerEmail)
        {
            CustomerFiscalName = customerFiscalName;
            CustomerEmail = customerEmail;
        }

        public virtual string CustomerFiscalName { get; protected set; }
        public virtual string CustomerEmail { get; protected set; }
        public virtual EmailDeliveryResult Result { get; protected set; }
        public virtual DateTime? SendDate { get; protected set; }
        public virtual string ErrorMessage { get; protected set; }

        /// <summary>
        /// A null error means success. Otherwise the result is Error and only the exception message
        /// is kept. The send time is recorded either way.
        /// </summary>
        internal void Sent(DateTime date, Exception error)
        {
            SendDate = date;
            Result = error == null ? EmailDeliveryResult.Sent : EmailDeliveryResult.Error;
            ErrorMessage = error == null ? null : error.Message;
        }
    }

    public class Emailing : Entity<Emailing>
    {
        private IList<EmailDelivery> emails = new List<EmailDelivery>();

        public virtual string Subject { get; set; }
        public virtual string Content { get; set; }
        public virtual byte[] HeaderImage { get; set; }
        public virtual byte[] FooterImage { get; set; }
        public virtual EmailingState State { get; protected set; }
        public virtual DateTime? StartDate { get; protected set; }
        public virtual DateTime? EndDate { get; protected set; }
        public virtual IEnumerable<EmailDelivery> Emails { get { return emails; } }

        public virtual int PendingCount
        {
            get { return emails.Count(e => e.Result == EmailDeliveryResult.Pending); }
        }

        /// <summary>
        /// Only an emailing already in the Sending state is refused, so a finished, cancelled or
        /// still-cancelling one can be restarted. Earlier deliveries are discarded, and customers
        /// with a null or empty email get no delivery. With no addressed customers, the first
        /// SendBatch finishes at once.
        /// </summary>
        public virtual void Start(Customer[] customers)
        {
            if (State == EmailingState.Sending)
                throw new DomainException("The emailing is already being sent");
            emails.Clear();
            foreach (var customer in customers.Where(c => !string.IsNullOrEmpty(c.Email)))
                emails.Add(new EmailDelivery(customer.FiscalName, customer.Email));
            State = EmailingState.Sending;
            StartDate = SystemTime.Now();
            EndDate = null;
        }

        public virtual void Cancel()
        {
            // Cancelling only flags the emailing; sending stops and the state becomes Cancelled on
            // the next SendBatch.
            if (State == EmailingState.Sending)
                State = EmailingState.Cancelling;
        }

        // Sends up to batchSize pending deliveries; the emailing finishes when none is left.
        public virtual void SendBatch(IEmailSender sender, int batchSize)
        {
            // A pending cancellation wins over sending: nothing is sent in this call and remaining
            // deliveries stay pending.
            if (State == EmailingState.Cancelling)
            {
                State = EmailingState.Cancelled;
                EndDate = SystemTime.Now();
                return;
            }
            // The pending deliveries are copied before sending because Sent changes each one's
            // Result, which the lazy filter reads. For example, with 250 pending and batchSize
            // 100, the first two calls leave 150, then 50, and the third sends the last 50 and
            // finishes.
            foreach (var delivery in emails.Where(e => e.Result == EmailDeliveryResult.Pending).Take(batchSize).ToArray())
            {
                Exception error = null;
                // Address parsing and sending failures are caught per delivery, so one bad address
                // is recorded as Error and the rest of the batch still goes out.
                try
                {
                    sender.Send(CreateMessage(delivery.CustomerEmail));
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                delivery.Sent(SystemTime.Now(), error);
            }
            // Deliveries marked Error are no longer pending, so failures do not keep the emailing
            // open.
            if (PendingCount == 0)
            {
                State = EmailingState.Finished;
                EndDate = SystemTime.Now();
            }
        }

        /// <summary>
        /// Sends one message outside the delivery list: no delivery is recorded, the state is
        /// untouched, and any exception reaches the caller.
        /// </summary>
        public virtual void SendTest(IEmailSender sender, string address)
        {
            sender.Send(CreateMessage(address));
        }

        private MailMessage CreateMessage(string to)
        {
            var message = new MailMessage { Subject = Subject, Body = Content, IsBodyHtml = true };
            // MailAddressCollection.Add throws on a null, empty or malformed address; within
            // SendBatch that failure is recorded on the delivery.
            message.To.Add(to);
            return message;
        }
    }
}

namespace CALVILIO.POS.Domain.ScaleSystem
{
    public class ScaleKey
    {
        protected ScaleKey()
        {
        }

        public ScaleKey(int table, int row, int column, Product product)
        {
            Table = table;
            Row = row;
            Column = column;
            Product = product;
        }

        public virtual int Table { get; protected set; }
        public virtual int Row { get; protected set; }
        public virtual int Column { get; protected set; }
        public virtual Product Product { get; protected set; }
    }

    public class ScaleCounter : Entity<ScaleCounter>
    {
        private IList<ScaleKey> keys = new List<ScaleKey>();

        public virtual string Name { get; set; }
        public virtual int Number { get; set; }
        public virtual int ScaleCount { get; set; }
        public virtual int KeyTables { get; set; }
        public virtual int KeyTableRows { get; set; }
        public virtual int KeyTableColumns { get; set; }
        public virtual Category Category { get; set; }
        public virtual PriceList PriceList { get; set; }
        public virtual IEnumerable<ScaleKey> Keys { get { return keys; } }

        /// <summary>
        /// Replaces the whole key set; a null argument throws only after the old keys have been
        /// cleared.
        /// </summary>
        public virtual void SetKeys(IEnumerable<ScaleKey> newKeys)
        {
            keys.Clear();
            foreach (var key in newKeys)
                keys.Add(key);
        }

        public virtual Maybe<ScaleKey> GetKeyAt(int table, int row, int column)
        {
            // If several keys share a position, the first in the list is returned.
            return keys.FirstOrDefault(k => k.Table == table && k.Row == row && k.Column == column).ToMaybe();
        }

        // Keys are numbered from 1, row by row within a table.
        public virtual int GetKeyCode(int row, int column)
        {
            // Row and column are zero-based: with KeyTableColumns 8, row 0 column 0 gives 1 and
            // row 2 column 3 gives 2 * 8 + 3 + 1 = 20. The table is not part of the code, so the
            // same position yields the same code in every table.
            return row * KeyTableColumns + column + 1;
        }
    }

    /// <summary>What a scale tells about one sold product: its PLU, quantity and price.</summary>
    public interface IProductLookUpInfo
    {
        string PLU { get; }
        int GetUnits();
        decimal GetWeight();
        decimal? GetUnitPrice(decimal? priceListPrice);
    }

    /// <summary>A line of a scale ticket. The scale's own price and quantity stand; a ticket's lines are read once.</summary>
    public class ScaleSaleItem : Entity<ScaleSaleItem>, IProductLookUpInfo
    {
        /// <summary>
        /// Being read and being sold are one flag, so MarkAsRead sets IsSold and a sold line counts
        /// as already read.
        /// </summary>
        public virtual bool HasBeenRead { get { return IsSold; } }
        public virtual void MarkAsRead() { IsSold = true; }
        /// <summary>
        /// The cast drops the fractional part: a Quantity of 2.75 gives 2 units, while GetWeight
        /// returns the full 2.75.
        /// </summary>
        public virtual int GetUnits() { return (int)Quantity; }
        public virtual decimal GetWeight() { return Quantity; }
        /// <summary>
        /// The priceListPrice argument is ignored, even when it has a value.
        /// </summary>
        public virtual decimal? GetUnitPrice(decimal? priceListPrice) { return UnitPrice; }

        public virtual string Scale { get; set; }
        public virtual string Ticket { get; set; }
        public virtual string User { get; set; }
        public virtual string PLU { get; set; }
        public virtual string ProductName { get; set; }
        public virtual decimal Quantity { get; set; }
        public virtual decimal UnitPrice { get; set; }
        public virtual DateTime CreationDate { get; set; }
        public virtual bool IsSold { get; set; }
    }
}
