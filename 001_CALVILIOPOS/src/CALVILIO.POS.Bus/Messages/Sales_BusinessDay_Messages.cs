/*
 * Declares the business-day request and response messages for the bus, each a protobuf-net
 * contract derived from AbstractMessage. ImplicitFields.AllPublic numbers public properties in
 * alphabetical order of their names, so a property's wire tag depends on every other name in its
 * class. In CloseBusinessDayRequest, for example, Amount is 1, PosId 2 and UserId 3. Renaming a
 * property, or adding one whose name sorts earlier, shifts the later tags, so sender and receiver
 * must be built from the same class definitions.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.BusinessDay.DTOs;

namespace CALVILIO.POS.Bus.Sales.BusinessDay.Messages
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CloseBusinessDayRequest : AbstractMessage
    {
        public decimal Amount { get; set; }
        public int PosId { get; set; }
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CloseBusinessDayResponse : AbstractMessage
    {
        public bool Success { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CloseDayWithIncidentRequest : AbstractMessage
    {
        public decimal Amount { get; set; }
        public string Incident { get; set; }
        public int PosId { get; set; }
        public int UserId { get; set; }
    }

    /// <summary>
    /// Declares no properties of its own, so it carries only what AbstractMessage contributes.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CloseDayWithIncidentResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ForceCloseDayRequest : AbstractMessage
    {
        /// <summary>
        /// An empty array and null encode the same way, as no elements, so a receiver cannot tell
        /// them apart.
        /// </summary>
        public int[] PosIds { get; set; }
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCurrentBusinessDayRequest : AbstractMessage
    {
        public int PosId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCurrentBusinessDayResponse : AbstractMessage
    {
        /// <summary>
        /// Nullable, so an unset value travels as absent and arrives as null rather than as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? BusinessDay { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetOpenDayParamsRequest : AbstractMessage
    {
        public int PosId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetOpenDayParamsResponse : AbstractMessage
    {
        public OpenDayParamsDTO Params { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class OpenBusinessDayRequest : AbstractMessage
    {
        public DateTime BusinessDay { get; set; }
        public decimal InitialAmount { get; set; }
        public int PosId { get; set; }
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class OpenBusinessDayResponse : AbstractMessage
    {
        public CALVILIO.POS.Common.Restaurant.WhenPrint DeliveryNoteWhenPrint { get; set; }
        public CALVILIO.POS.Common.Restaurant.WhenPrint InvoiceWhenPrint { get; set; }
        public CALVILIO.POS.Common.Restaurant.WhenPrint TicketWhenPrint { get; set; }
    }
}
