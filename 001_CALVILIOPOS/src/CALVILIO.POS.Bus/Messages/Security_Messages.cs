/*
 * Defines the request and response pairs that carry card and password sign-in, sign-out, user
 * listing and audit-query traffic over the bus. Every class is a protobuf-net contract with
 * ImplicitFields.AllPublic, so each public property gets a field number from 1 in alphabetical
 * order of its name, and the properties are written in that order. Responses return DTOs from the
 * Security and SystemManagement DTO namespaces. Several classes declare no properties, so only
 * their type carries meaning.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;

namespace CALVILIO.POS.Bus.Security.Messages
{
    /// <summary>
    /// Fields go out as CardNumber 1, DefaultLanguageCode 2 and PosId 3. Adding a property named,
    /// say, Barcode would take number 1 and shift the others, so a peer built from the old class
    /// would read the barcode as the card number.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CardLoginRequest : AbstractMessage
    {
        public string CardNumber { get; set; }
        public string DefaultLanguageCode { get; set; }
        public int PosId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CardLoginResponse : AbstractMessage
    {
        /// <summary>
        /// A null Session is not written at all, so the receiver gets null whatever Success holds.
        /// Success is numbered 2 after Session.
        /// </summary>
        public SessionDTO Session { get; set; }
        public bool Success { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteAuditQueryRequest : AbstractMessage
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// Declares no properties, so nothing defined here reaches the caller beyond the response's
    /// type.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteAuditQueryResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAuditMonitorEventsForDeliveryNoteRequest : AbstractMessage
    {
        public int DeliveryNoteId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAuditMonitorEventsForDeliveryNoteResponse : AbstractMessage
    {
        /// <summary>
        /// protobuf writes nothing for an empty array, so a receiver cannot tell an empty Events
        /// array from a null one and must treat null as no events.
        /// </summary>
        public AuditEventDTO[] Events { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAuditMonitorEventsForInvoiceRequest : AbstractMessage
    {
        public int InvoiceId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAuditMonitorEventsForInvoiceResponse : AbstractMessage
    {
        public AuditEventDTO[] Events { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAuditMonitorEventsForSalesOrderRequest : AbstractMessage
    {
        public int OrderId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAuditMonitorEventsForSalesOrderResponse : AbstractMessage
    {
        public AuditEventDTO[] Events { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAuditMonitorEventsRequest : AbstractMessage
    {
        public AuditMonitorOptionsDTO Options { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAuditMonitorEventsResponse : AbstractMessage
    {
        public AuditEventDTO[] Events { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAuditMonitorOptionsRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAuditMonitorOptionsResponse : AbstractMessage
    {
        public PosInListDTO[] PointOfSales { get; set; }
        public AuditQueryDTO[] Queries { get; set; }
        public UserInListDTO[] Users { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAvailableUsersRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAvailableUsersResponse : AbstractMessage
    {
        public AvailableUserDTO[] Users { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class LoginRequest : AbstractMessage
    {
        public string DefaultLanguageCode { get; set; }
        public int PosId { get; set; }
        public string UserName { get; set; }
        public string UserPassword { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class LoginResponse : AbstractMessage
    {
        public SessionDTO Session { get; set; }
        public bool Success { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class LogoutRequest : AbstractMessage
    {
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class LogoutResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveAuditQueryRequest : AbstractMessage
    {
        public AuditQueryDTO Query { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveAuditQueryResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateAuditQueryRequest : AbstractMessage
    {
        /// <summary>
        /// Carries the same AuditQueryDTO as SaveAuditQueryRequest, under the name Data instead of
        /// Query; both are field 1, so only the message type tells them apart.
        /// </summary>
        public AuditQueryDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateAuditQueryResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }
}
