/*
 * Defines data shapes for restaurant-side sales: appointments, balance-report switches, action
 * display profiles, serial devices such as the customer display and the scale, discounts,
 * point-of-sale status, price lists, document series and ticket summaries. Every class is a
 * protobuf-net contract whose public properties are tagged in alphabetical name order. Several
 * classes declare no properties and encode as empty messages.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;

namespace CALVILIO.POS.Bus.Sales.Restaurant.DTOs
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class AppointmentForEditionDTO
    {
        public BuyerCustomerDTO Customer { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// ExistingStatuses is an array of the AppointmentStatus enum, sent as numbers, alongside
        /// the single current Status. An empty array may arrive as null.
        /// </summary>
        public CALVILIO.POS.Common.AppointmentStatus[] ExistingStatuses { get; set; }
        public int Id { get; set; }
        public string Notes { get; set; }
        public CALVILIO.POS.Common.AppointmentStatus Status { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class AppointmentInListDTO
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class BalanceReportOptionsDTO
    {
        /// <summary>
        /// All five switches default to false, so a freshly constructed options object has every
        /// Include flag off.
        /// </summary>
        public bool IncludeDiscrepancyAmount { get; set; }
        public bool IncludeFamilySales { get; set; }
        public bool IncludeInvitationsByUser { get; set; }
        public bool IncludeProductSales { get; set; }
        public bool IncludeUserSales { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CurrentActionDisplayProfileDTO
    {
        /// <summary>
        /// These are three independent string arrays, and an empty one encodes the same as null, as
        /// no elements.
        /// </summary>
        public string[] CommonActions { get; set; }
        public string[] OtherActions { get; set; }
        public string[] QuickActions { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CustomerDisplayConfigurationDTO
    {
        public bool DisplayEnabled { get; set; }
        /// <summary>
        /// CustomerDisplayConfigurationDTO and ScaleConfigurationDTO both nest the same
        /// SerialPortConfigurationDTO, so any change to the port-settings contract affects both
        /// devices.
        /// </summary>
        public SerialPortConfigurationDTO PortConfig { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class IngredientForRecipeDTO
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class MonthlyAppointmentsDTO
    {
        /// <summary>
        /// BusyDays and CurrentAppointments are separate arrays with no shared index.
        /// AppointmentInListDTO has no properties, so each entry carries no fields.
        /// </summary>
        public DateTime[] BusyDays { get; set; }
        public AppointmentInListDTO[] CurrentAppointments { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class NamedDiscountDTO
    {
        public int Id { get; set; }
        public bool IsAllowed { get; set; }
        public string Name { get; set; }
        public decimal Percentage { get; set; }
        public StyleDTO Style { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PendingSalesOrderDTO
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PointOfSaleStatusDTO
    {
        public decimal CurrentAmount { get; set; }
        public int Id { get; set; }
        public bool IsClosed { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Nullable, so a point of sale with no open date arrives as null. IsClosed is sent
        /// separately, and nothing here keeps the two consistent.
        /// </summary>
        public System.DateTime? OpenDate { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PriceListDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductForInventoryDTO
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductForPurchaseDTO
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductMarginForEditionDTO
    {
        public int Id { get; set; }
        /// <summary>
        /// Nullable, so a null NewPrice travels as absent, which is distinct from a price of 0.
        /// </summary>
        public decimal? NewPrice { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RecentSaleDTO
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ScaleConfigurationDTO
    {
        public SerialPortConfigurationDTO PortConfig { get; set; }
        public bool ScaleEnabled { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SerialPortConfigurationDTO
    {
        /// <summary>
        /// The Handshake, Parity and StopBits enums from System.IO.Ports serialize as their numeric
        /// values. Tags run BaudRate 1, DataBits 2, Handshake 3, Parity 4, PortName 5, StopBits 6.
        /// </summary>
        public int BaudRate { get; set; }
        public int DataBits { get; set; }
        public System.IO.Ports.Handshake Handshake { get; set; }
        public System.IO.Ports.Parity Parity { get; set; }
        public string PortName { get; set; }
        public System.IO.Ports.StopBits StopBits { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SerieDTO
    {
        public CALVILIO.POS.Common.Documents.DocumentType DocumentType { get; set; }
        public int LastNumber { get; set; }
        public string Name { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class TicketSummaryDTO
    {
        /// <summary>
        /// Tags: CreationDate 1, CustomerFiscalName 2, Id 3, NetAmount 4, OpenerUser 5,
        /// PriceListName 6.
        /// </summary>
        public DateTime CreationDate { get; set; }
        public string CustomerFiscalName { get; set; }
        public int Id { get; set; }
        public decimal NetAmount { get; set; }
        public string OpenerUser { get; set; }
        public string PriceListName { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class UpdatedProductPriceDTO
    {
    }
}
