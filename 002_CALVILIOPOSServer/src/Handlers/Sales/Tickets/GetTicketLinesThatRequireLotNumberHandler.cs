/*
 * Lists the lines of a ticket that still need a lot number. The ticket is loaded read-only and
 * each line's product is looked up by id. Lines whose product has lot control but no lot assigned
 * are mapped to TicketLineDTOs.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class GetTicketLinesThatRequireLotNumberHandler : AutoCommitMessageHandler<GetTicketLinesThatRequireLotNumberRequest>
    {
        private readonly ITicketRepository ticketRepository;
        private readonly IProductRepository productRepository;
        private readonly IMapper<TicketLine, TicketLineDTO> lineMapper;

        public GetTicketLinesThatRequireLotNumberHandler(ITicketRepository ticketRepository, IProductRepository productRepository, 
                                                         IMapper<TicketLine, TicketLineDTO> lineMapper)
        {
            this.ticketRepository = ticketRepository;
            this.lineMapper = lineMapper;
            this.productRepository = productRepository;
        }
 
        protected override AbstractMessage Process(GetTicketLinesThatRequireLotNumberRequest request)
        {
            // A read-only load is enough, since the handler only filters and maps lines.
            var ticket = ticketRepository.GetForReadOnly(request.TicketId);

            return new GetTicketLinesThatRequireLotNumberResponse
            {
                Lines = ticket.Lines.Where(RequiresLotNumber).Select(x => lineMapper.Map(x)).ToArray()
            };
        }

        private bool RequiresLotNumber(TicketLine line)
        {
            // The product is fetched from the repository once per ticket line.
            var product = productRepository.FindById(line.Product.ProductId);
            // A line qualifies only if its product exists, has lot control, and the line's lot is
            // null or has Id 0. Lines whose product is not found are left out.
            return product != null && product.HasLotControl && ((line.Lot == null) || (line.Lot.Id == 0));
        }
    }
}
