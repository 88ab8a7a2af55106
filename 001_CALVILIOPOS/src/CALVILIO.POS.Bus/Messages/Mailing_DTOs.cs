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
using CALVILIO.POS.Bus.Mailing.Messages;
using CALVILIO.POS.Bus.Printing.DTOs;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Bus.Reporting.DTOs;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Bus.Sales.BusinessDay.DTOs;
using CALVILIO.POS.Bus.Sales.BusinessDay.Messages;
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

namespace CALVILIO.POS.Bus.Mailing.DTOs
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CustomerForEmailingDTO
    {
        public string CustomerEmail { get; set; }
        public string CustomerFiscalName { get; set; }
        public int CustomerId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EmailDeliveryDTO
    {
        public string CustomerEmail { get; set; }
        public string CustomerFiscalName { get; set; }
        public string ErrorMessage { get; set; }
        public CALVILIO.POS.Common.Mailing.EmailDeliveryResult Result { get; set; }
        public DateTime? SendDate { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EmailingForEditionDTO
    {
        public string Content { get; set; }
        public byte[] FooterImage { get; set; }
        public byte[] HeaderImage { get; set; }
        public int Id { get; set; }
        public string Subject { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EmailingInListDTO
    {
        public DateTime? EndDate { get; set; }
        public int Id { get; set; }
        public DateTime? StartDate { get; set; }
        public CALVILIO.POS.Common.Mailing.EmailingState State { get; set; }
        public string Subject { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EmailingStatsDTO
    {
        public EmailDeliveryDTO[] Deliveries { get; set; }
        public DateTime? EndDate { get; set; }
        public int ErrorCount { get; set; }
        public int PendingCount { get; set; }
        public int SentCount { get; set; }
        public DateTime? StartDate { get; set; }
        public CALVILIO.POS.Common.Mailing.EmailingState State { get; set; }
        public string Subject { get; set; }
    }
}
