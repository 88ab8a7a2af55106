/*
 * Supports cancelling a delivery note by holding the repositories, settings access and cost-price
 * calculator that the cancellation needs, along with two helpers. One helper writes the audit
 * trail for a cancellation, recording it against both the original note's ticket and the
 * cancellation note's ticket. The other helper turns a printer failure event into a PrintError
 * failure for the request.
 */
using CALVILIO.POS.Bus.Common.Errors;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public partial class CancelDeliveryNotesHandler : AutoCommitMessageHandler<CancelDeliveryNotesRequest>
    {
        readonly IDeliveryNoteRepository deliveryNoteRepository;
        readonly IUserRepository userRepository;
        readonly ISystemSettingsDAO settingsDAO;
        readonly IPosRepository posRepository;
        readonly IAuditEventDAO audit;
        readonly ICostPriceCalculator costPriceCalculator;

        public CancelDeliveryNotesHandler(IDeliveryNoteRepository deliveryNoteRepository, IUserRepository userRepository,
            IPosRepository posRepository, IAuditEventDAO audit, ISystemSettingsDAO settingsDAO,
            ICostPriceCalculator costPriceCalculator)
        {
            this.deliveryNoteRepository = deliveryNoteRepository;
            this.settingsDAO = settingsDAO;
            this.costPriceCalculator = costPriceCalculator;
            this.userRepository = userRepository;
            this.posRepository = posRepository;
            this.audit = audit;
        }

        /// <summary>
        /// Registers two DeliveryNoteCancelled events: one keyed to the original note's ticket and
        /// one keyed to the cancellation's ticket. Keying each event to a different ticket lets a
        /// lookup by either ticket id, such as FindForTickets in the delivery-note audit monitor,
        /// find the cancellation.
        /// </summary>
        void AuditDeliveryNoteCreated(CancelDeliveryNotesRequest request, DeliveryNote original, DeliveryNote cancellation)
        {
            audit.Register(Audit
                .Event(Bus.Security.DTOs.AuditEventType.DeliveryNoteCancelled, request, original.Ticket.Id)
                .Text(Res.Msg.MSG_DELIVERY_NOTE_ORIGINAL_CANCELLED, Audit.String(cancellation)));

            audit.Register(Audit
                .Event(Bus.Security.DTOs.AuditEventType.DeliveryNoteCancelled, request, cancellation.Ticket.Id)
                .Text(Res.Msg.MSG_DELIVERY_NOTE_CANCELLED, Audit.String(cancellation), Audit.String(original), Audit.String(original.Customer)));

        }

        /// <summary>
        /// Fails the request with a PrintError that carries the printer's own error text, so the
        /// caller sees why printing failed.
        /// </summary>
        private void OnPrinterFailed(CALVILIO.POS.Domain.Events.PrinterFailedEvent x)
        {
            this.FailWith<PrintError>(e =>
            {
                e.Message = x.ErrorMessage;
            });
        }
    }
}
