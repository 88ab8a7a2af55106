/*
 * Declares the sales-side contracts and records a till works with. A catalogue lookup returns
 * products already priced against a price list the caller names. A draft holds sales-order data
 * tied to one ticket, and its repository looks drafts up by ticket id, saves them, and deletes
 * them by ticket or by business day. Two events carry a point of sale or a day number with its
 * business day. The draft's ticket and serial number are fixed once it is constructed, while its
 * delivery date and notes stay editable.
 */
using System;
using System.Collections.Generic;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Ordering;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Domain.Services
{
    /// <summary>What the tills can sell: product groups shown to a point of sale and products priced with a price list.</summary>
    public interface ICatalogueService
    {
        IEnumerable<IProductGroup> GetAllProductGroups();
        /// <summary>
        /// A group is looked up by its id together with its ProductGroupType; this call does not
        /// take the id alone.
        /// </summary>
        IProductGroup GetProductGroup(int id, ProductGroupType type);
        IEnumerable<IProductGroup> GetProductGroupsByGroup(int posGroupId);
        IEnumerable<IProductGroup> GetProductGroupsByPos(int posId);
        /// <summary>
        /// Each product lookup here takes a priceListId, so the caller chooses the list the
        /// returned PricedProduct is priced from.
        /// </summary>
        PricedProduct GetProductById(int productId, int priceListId);
        PricedProduct GetProductByPriceLookUpCode(string priceLookUpCode, int priceListId);
        PricedProduct GetSaleableProductByBarcode(string barcode, int priceListId);
        IEnumerable<PricedProduct> GetSaleableProductsByProductGroup(ProductGroupType type, int productGroupId, int priceListId);
        IEnumerable<PricedProduct> GetSaleableProductsByText(string text, int priceListId);
    }
}

namespace CALVILIO.POS.Domain.Ordering
{
    /// <summary>The sales order data a till keeps for a ticket before the order is made.</summary>
    public class SalesOrderDraft : Entity<SalesOrderDraft>
    {
        /// <summary>
        /// Parameterless and protected, so every property stays unset; code outside the class
        /// hierarchy must use the public constructor.
        /// </summary>
        protected SalesOrderDraft()
        {
        }

        /// <summary>
        /// Ticket and serial number can only be given here because their setters are protected,
        /// whereas DeliveryDate and Notes have public setters for later edits.
        /// </summary>
        public SalesOrderDraft(Ticket ticket, SerialNumber serialNumber, DateTime deliveryDate, string notes)
        {
            Ticket = ticket;
            SerialNumber = serialNumber;
            DeliveryDate = deliveryDate;
            Notes = notes;
        }

        public virtual Ticket Ticket { get; protected set; }
        public virtual SerialNumber SerialNumber { get; protected set; }
        public virtual DateTime DeliveryDate { get; set; }
        public virtual string Notes { get; set; }
    }
}

namespace CALVILIO.POS.Domain.Repositories
{
    public interface ISalesOrderDraftRepository
    {
        SalesOrderDraft FindByTicketId(int ticketId);
        void Save(SalesOrderDraft draft);
        void DeleteByTicket(Ticket ticket);
        void DeleteBefore(DateTime businessDay);
    }
}

namespace CALVILIO.POS.Domain.Events
{
    public class DayOpenedEvent : DomainEvent
    {
        public DayOpenedEvent(Pos pos) { Pos = pos; }
        public Pos Pos { get; private set; }
    }

    /// <summary>The first point of sale that opens its day opens the system day (a new system close-out).</summary>
    public class SystemDayOpenedEvent : DomainEvent
    {
        /// <summary>
        /// Both values are fixed at construction by private setters, so a handler sees the day
        /// number and business day exactly as raised.
        /// </summary>
        public SystemDayOpenedEvent(int number, DateTime businessDay)
        {
            Number = number;
            BusinessDay = businessDay;
        }

        public int Number { get; private set; }
        public DateTime BusinessDay { get; private set; }
    }
}
