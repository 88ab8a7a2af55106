/*
 * Adds a product line to an open ticket and returns the updated ticket with any low-stock
 * warnings. The ticket is loaded for modification, and the request is refused if its price list no
 * longer matches the ticket's. Otherwise the product is built from the request's data and the
 * optional lot is loaded. The line is added using the POS's warehouse and the compact-lines
 * setting, then audited. Changes are flushed, and the response is built before the commit.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class AddTicketLineHandler : AbstractMessageHandler<Bus.Sales.Tickets.Messages.AddTicketLineRequest>
    {
        private readonly Domain.Repositories.ITicketRepository ticketRepository;
        private readonly Services.IAuditEventDAO auditory;
        private readonly Domain.Services.ISystemSettingsDAO settingsDAO;
        private readonly Mappers.IMapper<Domain.Ordering.Ticket, Bus.Sales.Tickets.DTOs.TicketDTO> mapper;
        private readonly IStockService stockService;
        private readonly Domain.Repositories.IPosRepository posRepository;
        private readonly Domain.Repositories.ILotRepository lotRepository;

        public AddTicketLineHandler(Domain.Repositories.ITicketRepository ticketRepository, IAuditEventDAO auditory, Mappers.IMapper<Domain.Ordering.Ticket, Bus.Sales.Tickets.DTOs.TicketDTO> mapper, IStockService stockService, Domain.Services.ISystemSettingsDAO settingsDAO, Domain.Repositories.IPosRepository posRepository, Domain.Repositories.ILotRepository lotRepository)
        {
            this.ticketRepository = ticketRepository;
            this.settingsDAO = settingsDAO;
            this.posRepository = posRepository;
            this.lotRepository = lotRepository;
            this.stockService = stockService;
            this.mapper = mapper;
            this.auditory = auditory;
        }

        public override Bus.Common.Messages.AbstractMessage Handle(Bus.Sales.Tickets.Messages.AddTicketLineRequest message)
        {
            using (var tx = Stack.Persistence.UnitOfWork.Current.BeginTransaction())
            {
                var ticket = ticketRepository.GetForModification(message.TicketId);

                // With ticket price list 3 and request price list 5 this throws
                // InvalidPriceListException, and Commit is never reached.
                if (PriceListHasChanged(message, ticket))
                {
                    throw new CALVILIO.POS.Common.Exceptions.InvalidPriceListException(CALVILIO.POS.Common.Localization.Localize.Text(CALVILIO.POS.Common.Localization.Res.Msg.MSG_PRICE_LIST_TYPE_HAS_CHANGED));
                }
                else
                {
                    var settings = settingsDAO.Get();
                    var pos = posRepository.FindById(message.PosId);
                    // The sold product is built entirely from the request's product data,
                    // including name, price, VAT and surcharge rates, not read from the catalogue.
                    var product = new CALVILIO.POS.Domain.Ordering.SoldProduct(
                        message.Product.Id, message.Product.Name, message.Product.Price, message.Product.VatId, 
                        message.Product.VatRate, message.Product.SurchargeRate,
                        new Domain.Catalogue.ProductAttributes(message.Product.Attributes.SizeId, message.Product.Attributes.SizeName, 
                                                               message.Product.Attributes.ColorId, message.Product.Attributes.ColorName), 
                                                               message.Product.PrintMode);

                    // A null LotId means no lot, so null is passed to AddLine instead of a
                    // repository lookup.
                    var lot = message.LotId == null ? null : lotRepository.FindById(message.LotId.Value);

                    // The line draws on the POS's warehouse, and CompactLinesOnSale is passed
                    // through for AddLine to apply.
                    var line = ticket.AddLine(message.UserId, pos.Warehouse.Id, product, message.Quantity, lot, message.SerialNumbers, settings.CompactLinesOnSale);

                    auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.LINE_ADDED, message, ticket.Id)
                                    .Text(CALVILIO.POS.Common.Localization.Res.Msg.MSG_LINE_ADDED, message.Quantity, Audit.String(message.Product)));

                    // The flush writes the new line within the transaction before the ticket is
                    // mapped and stock warnings are calculated.
                    Stack.Persistence.UnitOfWork.Current.Flush();

                    var response = new Bus.Sales.Tickets.Messages.AddTicketLineResponse
                    {
                        Ticket = mapper.Map(ticket),
                        LowStockWarnings = GetLowStockWarnings(ticket, line, settings.WarnOnLowStock).ToArray()
                    };

                    tx.Commit();
                    return response;
                }
            }
        }

        /// <summary>
        /// Returns an empty array when warnings are off, so LowStockWarnings is never null here;
        /// otherwise the stock service works them out for the ticket and the new line.
        /// </summary>
        private IEnumerable<Bus.Warehouse.DTOs.LowStockWarningDTO> GetLowStockWarnings(Domain.Ordering.Ticket ticket, Domain.Ordering.TicketLine line, bool warnOnMinStock)
        {
            if (!warnOnMinStock) { return new Bus.Warehouse.DTOs.LowStockWarningDTO[] { }; }

            return stockService.CalculateLowStockWarnings(ticket, line);
        }

        /// <summary>
        /// Only the price list ids are compared.
        /// </summary>
        private static bool PriceListHasChanged(Bus.Sales.Tickets.Messages.AddTicketLineRequest request, Domain.Ordering.Ticket ticket)
        {
            return (ticket.PriceList.Id != request.PriceListId);
        }
    }
}
