/*
 * Searches the pending delivery notes that match the request's text, passing the request's
 * training-mode flag on to the DAO. The matches are returned as an array.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class GetPendingDeliveryNotesByTextHandler : AutoCommitMessageHandler<GetPendingDeliveryNotesByTextRequest>
    {
        private readonly IDeliveryNoteDAO dao;

        public GetPendingDeliveryNotesByTextHandler(IDeliveryNoteDAO dao)
        {
            this.dao = dao;
        }

        protected override AbstractMessage Process(GetPendingDeliveryNotesByTextRequest request)
        {
            // ToArray evaluates the DAO result here inside Process, so the response holds a fixed
            // array rather than a deferred sequence.
            return new GetPendingDeliveryNotesByTextResponse
                          {
                              DeliveryNotes = dao.FindPendingByText(request.Text, request.IsTrainingMode).ToArray()
                          };
        }
    }
}
