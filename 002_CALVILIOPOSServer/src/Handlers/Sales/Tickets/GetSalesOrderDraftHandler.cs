/*
 * Returns the sales order draft stored for a ticket without modifying anything. It copies the
 * draft's delivery date, notes and mapped serial number into a SalesOrderDraftDTO.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class GetSalesOrderDraftHandler : AutoCommitMessageHandler<GetSalesOrderDraftRequest>
    {
        private readonly ISalesOrderDraftRepository draftRepository;
        private readonly IMapper<SerialNumber, SerialNumberDTO> serialMapper;

        public GetSalesOrderDraftHandler(ISalesOrderDraftRepository draftRepository, IMapper<SerialNumber, SerialNumberDTO> serialMapper)
        {
            this.draftRepository = draftRepository;
            this.serialMapper = serialMapper;
        }

        protected override AbstractMessage Process(GetSalesOrderDraftRequest request)
        {
            // The lookup is by ticket id, and a ticket with no draft comes back as null.
            SalesOrderDraft salesOrder = draftRepository.FindByTicketId(request.TicketId);

            // When there is no draft, the response holds an empty SalesOrderDraftDTO rather than
            // null. Draft is therefore always set, and its fields keep their default values in
            // that case.
            return new GetSalesOrderDraftResponse
            {
                Draft = salesOrder == null ? 
                    new SalesOrderDraftDTO() :
                    new SalesOrderDraftDTO
                    {
                        DeliveryDate = salesOrder.DeliveryDate,
                        Notes = salesOrder.Notes,
                        SerialNumber = serialMapper.Map(salesOrder.SerialNumber),
                    }
            };
        }
    }
}
