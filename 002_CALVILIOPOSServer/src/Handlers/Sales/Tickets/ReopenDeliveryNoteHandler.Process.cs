/*
 * Reopens a delivery note in two steps. First, the note builds and saves its cancellation note in
 * the serie for the mode, and missing cost prices are filled on the cancellation's lines. Second,
 * a new ticket for the same till and user receives the lines of the original note's ticket, and it
 * is flushed before being mapped into the response.
 */
using System.Linq;
using CALVILIO.Common.System;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Events;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public partial class ReopenDeliveryNoteHandler
    {
        /// <summary>
        /// Takes a delivery note back for changes: a cancellation note gives back what it delivered and what was
        /// paid for it, and a new open ticket takes over its lines.
        /// </summary>
        protected override AbstractMessage Process(ReopenDeliveryNoteRequest request)
        {
            On<DeliveryNoteCancelledEvent>(x => AuditDeliveryNoteCancelled(request, x.OriginalNote, x.CancellationNote));

            var original = deliveryNoteRepository.FindById(request.DeliveryNoteId);
            // An unknown id fails before any serie number is read or anything is saved.
            if (original == null)
                throw new DomainException(string.Format("Delivery notes not found: {0}", request.DeliveryNoteId));
            var settings = settingsDAO.Load();
            var serie = request.IsTrainingMode ? settings.TrainingDeliveryNoteSerie : settings.DeliveryNoteSerie;
            var pos = posRepository.FindById(request.PosId);
            var user = userRepository.FindById(request.UserId);
            var cancellation = original.Cancel(new CreateDeliveryNoteParams(serie.Next, pos, user, pos.BusinessDay ?? SystemTime.Today(), null, 0m)
                .SaveUsing(deliveryNoteRepository.Save));
            foreach (var line in cancellation.Lines.Where(l => l.UnitCostPrice == null))
                line.UnitCostPrice = costPriceCalculator.GetPrecomputedCostPrice(line.Product.ProductId);

            var ticket = ticketRepository.CreateFor(pos, user);
            // The lines come from the original note's ticket, not from the cancellation note.
            ticket.CopyLinesFrom(original.Ticket, false);
            // Pending changes of the unit of work are written out before the response is built
            // from the new ticket.
            UnitOfWork.Current.Flush();
            return new ReopenDeliveryNoteResponse { Ticket = mapper.Map(ticket) };
        }
    }
}
