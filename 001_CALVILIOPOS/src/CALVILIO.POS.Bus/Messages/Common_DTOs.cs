using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.BusEngine;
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

namespace CALVILIO.POS.Bus.Common.DTOs
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class BackupStateDTO
    {
        public DateTime? LastDate { get; set; }
        public string LastResult { get; set; }
        public bool WarnUser { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ColorDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        [ProtoIgnore] public System.Drawing.Color Value { get; set; }
        [ProtoMember(501)] private int ValueArgb { get { return Value.ToArgb(); } set { Value = System.Drawing.Color.FromArgb(value); } }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ImageDTO
    {
        public byte[] Content { get; set; }
        public Guid Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveCategoryRequest : AbstractMessage
    {
        public CategoryForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ServerStateDTO
    {
        public int CompanyCount { get; set; }
        public string ErrorMessage { get; set; }
        public bool IsAlive { get; set; }
        public int[] PosIds { get; set; }
        public DateTime UTCTime { get; set; }
        public int UserCount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SizeDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class StyleDTO
    {
        [ProtoIgnore] public System.Drawing.Color BackColor { get; set; }
        [ProtoMember(501)] private int BackColorArgb { get { return BackColor.ToArgb(); } set { BackColor = System.Drawing.Color.FromArgb(value); } }
        public Guid ImageId { get; set; }
        public string Text { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class StyleForEditionDTO
    {
        [ProtoIgnore] public System.Drawing.Color BackColor { get; set; }
        [ProtoMember(501)] private int BackColorArgb { get { return BackColor.ToArgb(); } set { BackColor = System.Drawing.Color.FromArgb(value); } }
        public byte[] ImageContent { get; set; }
        public string Text { get; set; }
    }
}
