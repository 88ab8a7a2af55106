/*
 * Security-side bus shapes serialized with protobuf-net. AuditMonitorOptionsDTO filters audit
 * events by time range, event types, users and POS, and AuditQueryDTO names a set of event types.
 * AvailableUserDTO and PermissionDTO describe users and permissions. SessionDTO combines one
 * user's identity and permissions with one POS's print, flow and module settings. The namespace
 * also holds the ReopenSalesOrder request and response pair, which answers with a TicketDTO like
 * the other reopen messages.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;

namespace CALVILIO.POS.Bus.Security.DTOs
{
    /// <summary>
    /// From and To are nullable, so an unset bound is left off the wire and arrives as null rather
    /// than DateTime.MinValue; the three arrays may likewise come back null when empty.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class AuditMonitorOptionsDTO
    {
        public DateTime? From { get; set; }
        public DateTime? To { get; set; }
        public AuditEventType[] Events { get; set; }
        public int[] UserIds { get; set; }
        public int[] PosIds { get; set; }
    }

    /// <summary>
    /// Keeps Name and OriginalName as separate values, so a receiver can compare the two.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class AuditQueryDTO
    {
        public AuditEventType[] Events { get; set; }
        public bool IsReadOnly { get; set; }
        public string Name { get; set; }
        public string OriginalName { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class AvailableUserDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public StyleDTO Style { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PermissionDTO
    {
        public string Application { get; set; }
        public string Description { get; set; }
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ReopenSalesOrderRequest : AbstractMessage
    {
        public int OrderId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ReopenSalesOrderResponse : AbstractMessage
    {
        public TicketDTO Ticket { get; set; }
    }

    /// <summary>
    /// Field numbers follow name order: AfterCloseTicketAction is 1, AllowCashTransactions 2,
    /// DeliveryNoteWhenPrint 3 and EnableCctvModule 4. Adding, say, another Enable-prefixed flag
    /// renumbers every field that sorts after it.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SessionDTO
    {
        public CALVILIO.POS.Common.Restaurant.FlowAction AfterCloseTicketAction { get; set; }
        public bool AllowCashTransactions { get; set; }
        public CALVILIO.POS.Common.Restaurant.WhenPrint DeliveryNoteWhenPrint { get; set; }
        public bool EnableCctvModule { get; set; }
        public bool EnableEmailingModule { get; set; }
        public bool EnablePriceListSchedulerModule { get; set; }
        public bool EnableScaleSystemModule { get; set; }
        public bool EnableSizingAndColorModule { get; set; }
        public bool EnableStockModule { get; set; }
        public bool EnableTraceabilityModule { get; set; }
        public bool EnableZapperModule { get; set; }
        public CALVILIO.POS.Common.Documents.InvoiceProfile InvoiceProfile { get; set; }
        public CALVILIO.POS.Common.Restaurant.WhenPrint InvoiceWhenPrint { get; set; }
        public bool IsTrainingMode { get; set; }
        public string LanguageCode { get; set; }
        public bool MakeBalanceOnCloseDay { get; set; }
        /// <summary>
        /// Holds values of the Common.Security.Permission type, not PermissionDTO instances.
        /// </summary>
        public CALVILIO.POS.Common.Security.Permission[] Permissions { get; set; }
        public int PosId { get; set; }
        public string PosName { get; set; }
        public CALVILIO.POS.Common.Restaurant.SearchMode SearchMode { get; set; }
        public bool ShowLastSaleInLoginView { get; set; }
        public CALVILIO.POS.Common.Restaurant.WhenPrint TicketWhenPrint { get; set; }
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string UserPassword { get; set; }
    }
}
