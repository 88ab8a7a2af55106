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

namespace CALVILIO.POS.Bus.Printing.DTOs
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CsvLabelsFormatDTO
    {
        public string Header { get; set; }
        public string[] Lines { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InvoiceEmailOptionsDTO
    {
        public string Body { get; set; }
        public string Email { get; set; }
        public string[] ExistingTemplates { get; set; }
        public int InvoiceId { get; set; }
        public string Subject { get; set; }
        public string Template { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintPreviewDTO
    {
        public int EscPosNumberOfColumns { get; set; }
        public string EscPosPreview { get; set; }
        public string[] RdlBase64Images { get; set; }
        public CALVILIO.POS.Common.Printing.PrintTemplateType TemplateType { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductLabelDTO
    {
        public decimal Quantity { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PurchasedProductLabelDTO
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SampleLabelDTO
    {
    }
}
