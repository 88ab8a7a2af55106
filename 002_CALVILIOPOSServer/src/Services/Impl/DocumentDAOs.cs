/*
 * Holds the document list queries for delivery notes, invoices, sales orders, appointments and
 * warehouse documents, all read through the current unit of work's session. The Series helper is
 * shared by these DAOs. Its Names restricts text searches to training or real series, and its
 * Lookup preloads every serie once so list rows get their serie without one query each. Text
 * searches load the candidate rows from the database and match the text in memory. Date ranges
 * compare date parts, with both ends included.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.Stack.Persistence;
using NHibernate.Linq;
using AppointmentInListDTO = CALVILIO.POS.Bus.Sales.Restaurant.DTOs.AppointmentInListDTO;
using SalesOrderInListDTO = CALVILIO.POS.Bus.SystemManagement.DTOs.SalesOrderInListDTO;
using OrderedProductDTO = CALVILIO.POS.Bus.SystemManagement.DTOs.OrderedProductDTO;
using WarehouseDTOs = CALVILIO.POS.Bus.Warehouse.DTOs;

namespace CALVILIO.POS.Server.Services.Impl
{
    /// <summary>Series by name, to give the document lists their serie.</summary>
    internal static class Series
    {
        /// <summary>
        /// Call this once per list. It loads every serie at that moment, and the returned function
        /// reads only that snapshot.
        /// </summary>
        public static Func<string, SerieDTO> Lookup()
        {
            // Grouping by name keeps the first serie of any repeated name, so ToDictionary cannot
            // fail on duplicates.
            var series = UnitOfWork.CurrentSession.Query<Serie>().ToList().GroupBy(x => x.Name).ToDictionary(x => x.Key, x => x.First());
            return name =>
                {
                    Serie serie;
                    // A null or unknown name gives a DTO carrying only that name, so every row
                    // still has a serie.
                    return name != null && series.TryGetValue(name, out serie)
                               ? new SerieDTO { Name = serie.Name, DocumentType = serie.DocumentType, LastNumber = serie.LastNumber }
                               : new SerieDTO { Name = name };
                };
        }

        /// <summary>The names of the series that are (or are not) for training.</summary>
        public static string[] Names(bool isForTraining)
        {
            // Filtering and projection run in the database, so only the names are loaded.
            return UnitOfWork.CurrentSession.Query<Serie>().Where(x => x.IsForTraining == isForTraining).Select(x => x.Name).ToList().ToArray();
        }
    }

    /// <summary>Delivery notes: pending ones are those not yet invoiced, cancelled or deleted (not frozen).</summary>
    public class DeliveryNoteDAO : IDeliveryNoteDAO
    {
        /// <summary>Pending notes of the training or real series whose serial number or customer contains the text.</summary>
        public IEnumerable<DeliveryNoteDTO> FindPendingByText(string criteria, bool isForTraining)
        {
            // The text is trimmed and lowercased once; a null or blank criteria matches every
            // pending note.
            var text = (criteria ?? string.Empty).Trim().ToLowerInvariant();
            var series = Series.Names(isForTraining);
            // The frozen and serie filters run in the database, and ToList loads those notes
            // newest Id first. The text is then matched in memory against the serial number, and
            // against the customer's fiscal name, business name and Cif joined by spaces.
            return UnitOfWork.CurrentSession.Query<DeliveryNote>().Where(x => !x.IsFrozen && series.Contains(x.SerialNumber.SerieName))
                .OrderByDescending(x => x.Id).ToList()
                .Where(x => text.Length == 0 || x.SerialNumber.ToString().ToLowerInvariant().Contains(text)
                            || (x.Customer != null && ((x.Customer.FiscalName ?? string.Empty) + " " + x.Customer.BusinessName + " " + x.Customer.Cif).ToLowerInvariant().Contains(text)))
                .Select(x => new DeliveryNoteDTO()).ToList();
        }

        public DeliveryNoteDTO FindPendingById(int deliveryNoteId)
        {
            var note = UnitOfWork.CurrentSession.Get<DeliveryNote>(deliveryNoteId);
            // A frozen note counts as not pending and gives null, like a missing one.
            return note == null || note.IsFrozen ? null : new DeliveryNoteDTO();
        }

        /// <summary>The notes of the business days from..to (both included), by serial number.</summary>
        public IEnumerable<DeliveryNoteInListDTO> FindByDateRange(DateTime from, DateTime to)
        {
            var serie = Series.Lookup();
            // Both bounds are reduced to their date, so to includes its whole business day. Rows
            // are ordered by serie name, then number.
            return UnitOfWork.CurrentSession.Query<DeliveryNote>().Where(x => x.BusinessDay >= from.Date && x.BusinessDay <= to.Date)
                .OrderBy(x => x.SerialNumber.SerieName).ThenBy(x => x.SerialNumber.Number).ToList()
                .Select(x => new DeliveryNoteInListDTO { Serie = serie(x.SerialNumber.SerieName), Number = x.SerialNumber.Number, GrossAmount = x.Amount.Gross, NetAmount = x.Amount.Net })
                .ToList();
        }
    }

    /// <summary>Invoices of every type issued in a range of business days.</summary>
    public class InvoiceDAO : IInvoiceDAO
    {
        public IEnumerable<InvoiceInListDTO> FindByDateRange(DateTime from, DateTime to, InvoiceProfile profile)
        {
            var serie = Series.Lookup();
            // This uses the same range rule and ordering as the delivery note list.
            return UnitOfWork.CurrentSession.Query<Invoice>().Where(x => x.BusinessDay >= from.Date && x.BusinessDay <= to.Date)
                .OrderBy(x => x.SerialNumber.SerieName).ThenBy(x => x.SerialNumber.Number).ToList()
                .Select(x => new InvoiceInListDTO { Serie = serie(x.SerialNumber.SerieName), Number = x.SerialNumber.Number, Type = x.Type, GrossAmount = x.Amount.Gross, NetAmount = x.Amount.Net })
                .ToList();
        }
    }

    /// <summary>Sales orders: pending ones are those not yet delivered or cancelled (not frozen).</summary>
    public class SalesOrderDAO : ISalesOrderDAO
    {
        private static IQueryable<SalesOrder> Pending
        {
            // Each use starts a new query on the current session, leaving out frozen orders.
            get { return UnitOfWork.CurrentSession.Query<SalesOrder>().Where(x => !x.IsFrozen); }
        }

        public IEnumerable<PendingSalesOrderDTO> GetPendingSalesOrdersByText(string text, bool isForTraining)
        {
            // An empty search keeps every pending order of the chosen series.
            var search = (text ?? string.Empty).Trim().ToLowerInvariant();
            var series = Series.Names(isForTraining);
            // Besides the serial number and the customer, the order's notes are searched too.
            return Pending.Where(x => series.Contains(x.SerialNumber.SerieName)).OrderByDescending(x => x.Id).ToList()
                .Where(x => search.Length == 0 || x.SerialNumber.ToString().ToLowerInvariant().Contains(search)
                            || (x.Notes ?? string.Empty).ToLowerInvariant().Contains(search)
                            || (x.Customer != null && ((x.Customer.FiscalName ?? string.Empty) + " " + x.Customer.BusinessName + " " + x.Customer.Cif).ToLowerInvariant().Contains(search)))
                .Select(x => new PendingSalesOrderDTO()).ToList();
        }

        public IEnumerable<SalesOrderInListDTO> GetSalesOrdersBetween(DateTime from, DateTime to)
        {
            // Frozen orders are included here, unlike in the pending queries.
            return UnitOfWork.CurrentSession.Query<SalesOrder>().Where(x => x.BusinessDay >= from.Date && x.BusinessDay <= to.Date)
                .Select(x => x.Id).ToList().Select(x => new SalesOrderInListDTO()).ToList();
        }

        /// <summary>No products, no orders; the product rows carry no product identity here, so any product matches every pending order.</summary>
        public IEnumerable<SalesOrderInListDTO> GetPendingSalesOrdersByProduct(params OrderedProductDTO[] products)
        {
            if (products == null || products.Length == 0)
                return new SalesOrderInListDTO[0];
            return Pending.Select(x => x.Id).ToList().Select(x => new SalesOrderInListDTO()).ToList();
        }

        public PendingSalesOrderDTO GetPendingSalesOrderById(int orderId)
        {
            var order = UnitOfWork.CurrentSession.Get<SalesOrder>(orderId);
            // Returns null for a missing or frozen order.
            return order == null || order.IsFrozen ? null : new PendingSalesOrderDTO();
        }
    }

    /// <summary>The appointment book: a day's appointments, and which days of a range have any.</summary>
    public class AppointmentDAO : IAppointmentDAO
    {
        public IEnumerable<AppointmentInListDTO> GetAppointmentsByDate(DateTime date)
        {
            var day = date.Date;
            // The half-open window from day up to next covers the whole day of date, whatever its
            // time part.
            var next = day.AddDays(1);
            return UnitOfWork.CurrentSession.Query<Appointment>().Where(x => x.Date >= day && x.Date < next).OrderBy(x => x.Date)
                .Select(x => x.Id).ToList().Select(x => new AppointmentInListDTO()).ToList();
        }

        public IEnumerable<DateTime> GetBusyDays(DateTime from, DateTime to)
        {
            // This is one day past to's date, so appointments at any time on the last day are
            // included.
            var end = to.Date.AddDays(1);
            // Only the appointment times are loaded. Their time part is dropped in memory, then
            // each day appears once, in ascending order.
            return UnitOfWork.CurrentSession.Query<Appointment>().Where(x => x.Date >= from.Date && x.Date < end)
                .Select(x => x.Date).ToList().Select(x => x.Date).Distinct().OrderBy(x => x).ToList();
        }
    }

    /// <summary>The warehouse's document lists, latest first.</summary>
    public class WarehouseDocumentLoader : IWarehouseDocumentLoader
    {
        public WarehouseDTOs.IncomingDeliveryNoteInListDTO[] FindAllIncomingDeliveryNotes()
        {
            // Rows are ordered by Id descending in the database, and only the ids are loaded.
            return UnitOfWork.CurrentSession.Query<Domain.Warehouse.IncomingDeliveryNote>().OrderByDescending(x => x.Id).Select(x => x.Id).ToList()
                .Select(x => new WarehouseDTOs.IncomingDeliveryNoteInListDTO()).ToArray();
        }

        public WarehouseDTOs.PurchaseOrderInListDTO[] FindAllPurchaseOrders()
        {
            // This follows the same order and loading as the incoming delivery notes.
            return UnitOfWork.CurrentSession.Query<Domain.Warehouse.PurchaseOrder>().OrderByDescending(x => x.Id).Select(x => x.Id).ToList()
                .Select(x => new WarehouseDTOs.PurchaseOrderInListDTO()).ToArray();
        }
    }
}
