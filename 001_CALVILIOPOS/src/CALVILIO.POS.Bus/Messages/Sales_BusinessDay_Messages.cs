using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.BusEngine;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.Common.Errors;
using CALVILIO.POS.Bus.Common.Extensions;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Common.Persistence;
using CALVILIO.POS.Bus.Exceptions;
using CALVILIO.POS.Bus.IntegrationServices.Messages;
using CALVILIO.POS.Bus.Licensing.DTOs;
using CALVILIO.POS.Bus.Licensing.Messages;
using CALVILIO.POS.Bus.Mailing.DTOs;
using CALVILIO.POS.Bus.Mailing.Messages;
using CALVILIO.POS.Bus.Printing.DTOs;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Bus.Reporting.DTOs;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Bus.Sales.BusinessDay.DTOs;
using CALVILIO.POS.Bus.Sales.Cashdrawer.DTOs;
using CALVILIO.POS.Bus.Sales.Cashdrawer.Messages;
using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
using CALVILIO.POS.Bus.Sales.Catalogue.Messages;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.Security.Messages;
using CALVILIO.POS.Bus.Security.Security;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Bus.TicketMigration.DTOs;
using CALVILIO.POS.Bus.TicketMigration.Messages;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Bus.Warehouse.Exporting;
using CALVILIO.POS.Bus.Warehouse.Messages;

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

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CloseDayWithIncidentResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ForceCloseDayRequest : AbstractMessage
    {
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
