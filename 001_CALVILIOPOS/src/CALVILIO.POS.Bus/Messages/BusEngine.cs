using System;
using System.Collections.Generic;
using ProtoBuf;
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

namespace CALVILIO.POS.Bus.BusEngine
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CancelSalesOrderRequest : AbstractMessage
    {
        public int OrderId { get; set; }
        public int PosId { get; set; }
        public string Reason { get; set; }
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CancelSalesOrderResponse : AbstractMessage
    {
    }
}
