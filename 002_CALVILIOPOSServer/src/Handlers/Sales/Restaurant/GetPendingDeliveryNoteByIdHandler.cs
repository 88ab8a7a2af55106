/*
 * Returns the pending delivery note with the request's id, as loaded by the delivery note DAO.
 * Whatever the DAO yields goes unchanged into the response, and the AutoCommitMessageHandler base
 * handles the transaction.
 */
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class GetPendingDeliveryNoteByIdHandler : AutoCommitMessageHandler<GetPendingDeliveryNoteByIdRequest>
    {
        private readonly IDeliveryNoteDAO dao;

        public GetPendingDeliveryNoteByIdHandler(IDeliveryNoteDAO dao)
        {
            this.dao = dao;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(GetPendingDeliveryNoteByIdRequest request)
        {
            return new GetPendingDeliveryNoteByIdResponse { DeliveryNote = dao.FindPendingById(request.DeliveryNoteId) };
        }
    }
}
