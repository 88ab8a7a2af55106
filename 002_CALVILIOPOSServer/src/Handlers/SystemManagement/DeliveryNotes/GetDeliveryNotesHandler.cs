/*
 * Lists the delivery notes whose business day falls in the requested range, read straight from the
 * data-access object and returned as an array.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.DeliveryNotes
{
    public class GetDeliveryNotesHandler : AutoCommitMessageHandler<GetDeliveryNotesRequest>
    {
        readonly IDeliveryNoteDAO deliveryNoteDAO;

        public GetDeliveryNotesHandler(IDeliveryNoteDAO deliveryNoteDAO)
        {
            this.deliveryNoteDAO = deliveryNoteDAO;
        }

        protected override AbstractMessage Process(GetDeliveryNotesRequest request)
        {
            // Both range bounds are passed through unchanged. Whether the end day is inclusive is
            // up to FindByDateRange.
            var deliveryNotes = this.deliveryNoteDAO.FindByDateRange(request.FromBusinessDay, request.ToBusinessDay);
            var res = new GetDeliveryNotesResponse()
            {
                DeliveryNotes = deliveryNotes.ToArray()
            };

            return res;
        }
    }
}
