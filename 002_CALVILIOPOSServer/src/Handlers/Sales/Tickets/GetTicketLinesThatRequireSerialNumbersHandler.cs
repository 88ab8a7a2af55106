/*
 * Lists the lines of a ticket whose serial numbers are incomplete. The ticket is loaded read-only
 * and each line's product is looked up by id. Lines under serial number control whose serial count
 * does not match their quantity are returned as TicketLineDTOs.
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
    public class GetTicketLinesThatRequireSerialNumbersHandler : AutoCommitMessageHandler<GetTicketLinesThatRequireSerialNumberRequest>
    {
        private readonly ITicketRepository ticketRepository;
        private readonly IProductRepository productRepository;
        private readonly IMapper<TicketLine, TicketLineDTO> lineMapper;

        public GetTicketLinesThatRequireSerialNumbersHandler(ITicketRepository ticketRepository, IProductRepository productRepository, 
                                                         IMapper<TicketLine, TicketLineDTO> lineMapper)
        {
            this.ticketRepository = ticketRepository;
            this.lineMapper = lineMapper;
            this.productRepository = productRepository;
        }
 
        protected override AbstractMessage Process(GetTicketLinesThatRequireSerialNumberRequest request)
        {
            // A read-only load is enough, since the ticket is only filtered and mapped.
            var ticket = ticketRepository.GetForReadOnly(request.TicketId);

            return new GetTicketLinesThatRequireSerialNumberResponse
            {
                Lines = ticket.Lines.Where(RequiresSerialNumber).Select(x => lineMapper.Map(x)).ToArray()
            };
        }

        private bool RequiresSerialNumber(TicketLine line)
        {
            // The product is fetched from the repository once per ticket line.
            var product = productRepository.FindById(line.Product.ProductId);
            // A line qualifies when its product exists, has serial number control, and its count
            // of serial numbers differs from its quantity, e.g. quantity 3 with one serial number.
            // More serial numbers than units also qualify, and lines with unknown products are
            // skipped.
            return product != null && product.HasSerialNumberControl && (line.SerialNumbers.Length != line.Quantity);
        }
    }
}
