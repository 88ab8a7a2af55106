/*
 * Cancels delivery notes in bulk. It checks that each requested id has a note, and it loads the
 * serie, the till and the user once. Each note then builds and saves its own cancellation note,
 * and missing cost prices are filled on that note's lines.
 */
using System.Linq;
using CALVILIO.Common.System;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Events;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public partial class CancelDeliveryNotesHandler
    {
        /// <summary>
        /// Cancels each note with a cancellation note (numbered in the same serie) that gives back its lines and
        /// payments; an invoiced or already cancelled note stops the whole request.
        /// </summary>
        protected override AbstractMessage Process(CancelDeliveryNotesRequest request)
        {
            On<PrinterFailedEvent>(OnPrinterFailed);
            On<DeliveryNoteCancelledEvent>(x => AuditDeliveryNoteCreated(request, x.OriginalNote, x.CancellationNote));

            // A null list means no ids. Distinct keeps a repeated id from failing the count check,
            // so [5, 5, 7] is looked up as [5, 7].
            var ids = (request.DeliveryNoteIds ?? new int[0]).Distinct().ToArray();
            var notes = deliveryNoteRepository.FindByIds(ids);
            // This check runs before any note is cancelled, so one unknown id cancels nothing. The
            // message lists the ids for which no note came back.
            if (notes.Length != ids.Length)
                throw new DomainException(string.Format("Delivery notes not found: {0}", string.Join(", ", ids.Except(notes.Select(n => n.Id)))));

            var settings = settingsDAO.Load();
            var serie = request.IsTrainingMode ? settings.TrainingDeliveryNoteSerie : settings.DeliveryNoteSerie;
            var pos = posRepository.FindById(request.PosId);
            var user = userRepository.FindById(request.UserId);
            foreach (var note in notes)
            {
                // serie.Next is read once per note. The cancellation params pass no payments of
                // their own and a zero prepay amount.
                var cancellation = note.Cancel(new CreateDeliveryNoteParams(serie.Next, pos, user, pos.BusinessDay ?? SystemTime.Today(), null, 0m)
                    .SaveUsing(deliveryNoteRepository.Save));
                foreach (var line in cancellation.Lines.Where(l => l.UnitCostPrice == null))
                    line.UnitCostPrice = costPriceCalculator.GetPrecomputedCostPrice(line.Product.ProductId);
            }
            return new CancelDeliveryNotesResponse();
        }
    }
}
