/*
 * Turns an unpaid ticket into a stock loss. Its lines become negative quantities in a stock
 * variation against the point of sale's warehouse, and the ticket is then removed together with
 * its sales order drafts and its operations. Process checks the payments, builds the change
 * through GetStockChange, saves it and marks it completed. It deletes the dependent records before
 * the ticket itself and audits the loss with the stock change details.
 */
using CALVILIO.POS.Bus.BusEngine;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Common.Exceptions;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.Common.Extensions;
using CALVILIO.Common.System;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class CreateLossHandler : AutoCommitMessageHandler<CreateLossRequest>
    {
        private readonly ITicketRepository ticketRepository;
        private readonly IStockChangeRepository stockChangeRepository;
        private readonly IAuditEventDAO auditory;
        private readonly IPosRepository posRepository;
        readonly ISalesOrderDraftRepository salesOrderDraftRepository;
        readonly IZapperOperationRepository operationRepository;

        public CreateLossHandler(ITicketRepository ticketRepository, IAuditEventDAO auditory, 
                                        IStockChangeRepository stockChangeRepository,
                                        IPosRepository posRepository, ISalesOrderDraftRepository salesOrderDraftRepository,
                                        IZapperOperationRepository operationRepository)
        {
            this.ticketRepository = ticketRepository;
            this.auditory = auditory;
            this.stockChangeRepository = stockChangeRepository;
            this.posRepository = posRepository;
            this.salesOrderDraftRepository = salesOrderDraftRepository;
            this.operationRepository = operationRepository;
        }
 

        protected override AbstractMessage Process(CreateLossRequest request)
        {
            var ticket = ticketRepository.GetForModification(request.TicketId);

            // Any nonzero payment total, positive or negative, stops the loss with an
            // InvalidPaymentException before anything is written.
            if (ticket.Payments.Amount != 0) throw new InvalidPaymentException(Localize.Text(Res.Msg.MSG_CANNOT_CREATE_LOSS_FROM_TICKET_WITH_PAYMENTS));

            StockChange stockChange = GetStockChange(ticket, request.Reason, request.PosId);

            stockChangeRepository.Save(stockChange);
            // Completed is called only after the change has been passed to Save.
            stockChange.Completed();

            //volvemos a borrar el pedido porque al ticket se le pueden añadido campos al cobrarlo
            salesOrderDraftRepository.DeleteByTicket(ticket);
            // Operations linked to the ticket are also removed before the ticket itself is
            // deleted.
            operationRepository.DeleteByTicket(ticket);

            ticketRepository.Delete(ticket);

            // This event is registered without a ticket id, and its details describe the stock
            // change rather than the ticket.
            auditory.Register(Audit.Event(AuditEventType.Sell_LossTicket, request)
                                 .Text(Res.Msg.MSG_TICKET_MARKED_AS_LOSS).Details(Audit.Details(stockChange)));

            return new CreateLossResponse();
        }

        /// <summary>
        /// The warehouse comes from the point of sale given by posId, not from the ticket.
        /// </summary>
        private StockChange GetStockChange(Ticket ticket, string reason, int posId)
        {
            var pos = posRepository.FindById(posId);
            // The variation is dated now, truncated to whole seconds, and its reason is trimmed,
            // so reason must not be null.
            var stockChange = StockChange.Variation(pos.Warehouse, SystemTime.NowTruncToSeconds(), reason.Trim());
            ticket.Lines.Each(x =>
                                  {
                                      var stockedProduct = new StockedProduct(x.Product.ProductId, x.Product.ProductName, x.Product.Attributes);
                                      // Each ticket line becomes a stock line with its quantity
                                      // negated, e.g. 3 units on the ticket are recorded as -3.
                                      // The product id, name and attributes are copied into a
                                      // StockedProduct.
                                      stockChange.AddLine(stockedProduct, -x.Quantity);
                                  });
            return stockChange;
        }
    }
}
