/*
 * Builds a SaleDTO from a completed sale: from an invoice alone, or from a delivery note, sales
 * order or ticket paired with its create or add-payments request.
 */
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Ordering;

namespace CALVILIO.POS.Server.Services {
	public interface ILastSaleMapper {
		SaleDTO Map(Invoice invoice);
		SaleDTO Map(DeliveryNote note, CreateDeliveryNoteRequest request);
		SaleDTO Map(SalesOrder order, CreateSalesOrderRequest request);
		SaleDTO Map(Ticket ticket, AddTicketPaymentsRequest request);
		SaleDTO Map(DeliveryNote note, AddDeliveryNotePaymentsRequest request);
		SaleDTO Map(SalesOrder order, AddSalesOrderPaymentsRequest request);
	}
}
