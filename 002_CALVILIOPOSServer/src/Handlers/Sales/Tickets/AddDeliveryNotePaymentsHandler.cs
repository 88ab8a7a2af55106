/*
 * Adds payments to an existing delivery note and audits the change. Process loads the note, maps
 * the payment DTOs to CollectAmount values and loads the POS. It then builds the payments with
 * PaymentsBuilder, stamped with the current time truncated to seconds, and adds the built result
 * to the note. The sign of PrepayAmount chooses the audit event type, and the event is tied to the
 * note's ticket id. The response carries the updated note mapped as the last sale.
 */
using CALVILIO.Common.System;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class AddDeliveryNotePaymentsHandler : AutoCommitMessageHandler<AddDeliveryNotePaymentsRequest>
    {
        private readonly IDeliveryNoteRepository repository;
        private readonly IMapper<PaymentDTO[], CollectAmount[]> paymentsMapper;
        private readonly IPosRepository posRepository;
        private readonly IAuditEventDAO auditory;
        private readonly ILastSaleMapper saleMapper;

        public AddDeliveryNotePaymentsHandler(IDeliveryNoteRepository repository,
            IAuditEventDAO auditory,
            IMapper<PaymentDTO[], CollectAmount[]> paymentsMapper,
            IPosRepository posRepository,
            ILastSaleMapper saleMapper)
        {
            this.repository = repository;
            this.auditory = auditory;
            this.paymentsMapper = paymentsMapper;
            this.posRepository = posRepository;
            this.saleMapper = saleMapper;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(AddDeliveryNotePaymentsRequest request)
        {
            DeliveryNote deliveryNote = repository.FindById(request.DeliveryNoteId);
            CollectAmount[] payments = paymentsMapper.Map(request.Payments);
            var pos = posRepository.FindById(request.PosId);
            // The builder gets the POS, the truncated timestamp, the prepay amount and the mapped
            // payments. Only its Build result is handed to the note.
            var pb = new PaymentsBuilder(pos, SystemTime.NowTruncToSeconds(), request.PrepayAmount, payments, true);
            deliveryNote.AddPayments(pb.Build());

            // Zero or positive counts as added, negative as removed. For example, 20 logs
            // DeliveryNotePaymentAdded with 20 in the text, and -20 logs
            // DeliveryNotePaymentRemoved with -20. The text uses the note's serial number through
            // Audit.String, and the details describe the note after the payments were added.
            if (request.PrepayAmount >= 0)
            {
                auditory.Register(
                    Audit.Event(Bus.Security.DTOs.AuditEventType.DeliveryNotePaymentAdded, request, deliveryNote.Ticket.Id)
                        .Text(
                            Res.Msg.MSG_DELIVERY_NOTE_PAYMENT_ADDED,
                            Audit.String(deliveryNote.SerialNumber),
                            request.PrepayAmount)
                        .Details(Audit.Details(deliveryNote)));
            }
            else
            {
                auditory.Register(
                    Audit.Event(Bus.Security.DTOs.AuditEventType.DeliveryNotePaymentRemoved, request, deliveryNote.Ticket.Id)
                        .Text(
                            Res.Msg.MSG_DELIVERY_NOTE_PAYMENT_REMOVED,
                            Audit.String(deliveryNote.SerialNumber),
                            request.PrepayAmount)
                        .Details(Audit.Details(deliveryNote)));
            }

            // The sale mapper gets both the updated note and the request.
            return new AddDeliveryNotePaymentsResponse {Sale = saleMapper.Map(deliveryNote, request)};
        }
    }
}
