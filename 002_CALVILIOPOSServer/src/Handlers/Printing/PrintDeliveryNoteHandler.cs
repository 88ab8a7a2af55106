/*
 * Prints a delivery note on the printer of the requesting point of sale and writes an audit event
 * for it. The POS and the note are loaded by id, and a print job built from both is printed. Then
 * the note is marked as printed, and its print count decides whether the audit event is logged as
 * a first print or a reprint. The AutoCommitMessageHandler base supplies the transaction, so
 * Process holds no transaction code.
 */
namespace CALVILIO.POS.Server.Handlers.Printing
{
    using CALVILIO.POS.Bus.Common.Messages;
    using CALVILIO.POS.Bus.Printing.Messages;
    using CALVILIO.POS.Common.Localization;
    using CALVILIO.POS.Domain.Documents;
    using CALVILIO.POS.Domain.Factories;
    using CALVILIO.POS.Domain.Repositories;
    using CALVILIO.POS.Server.Handlers.Common;
    using CALVILIO.POS.Server.Services;
    using AuditEventType = CALVILIO.POS.Bus.Security.DTOs.AuditEventType;

    public class PrintDeliveryNoteHandler : AutoCommitMessageHandler<PrintDeliveryNoteRequest>
    {
        private readonly IPrintJobFactory printJobFactory;
        private readonly IDeliveryNoteRepository noteRepository;
        private readonly IPosRepository posRepository;
        private readonly IAuditEventDAO auditory;

        public PrintDeliveryNoteHandler(IPrintJobFactory printJobFactory, IDeliveryNoteRepository noteRepository, IPosRepository posRepository, IAuditEventDAO auditory)
        {
            this.printJobFactory = printJobFactory;
            this.noteRepository = noteRepository;
            this.posRepository = posRepository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(PrintDeliveryNoteRequest message)
        {
            var pos = posRepository.FindById(message.PosId);
            var note = noteRepository.FindById(message.DeliveryNoteId);

            // Printing comes before note.Printed(), so if Print throws, the note is not marked and
            // no audit entry is written.
            printJobFactory.CreatePrintJob(pos, note).Print();

            note.Printed();
            // PrintCount is read after Printed() has been called; any value above 1 is logged as a
            // reprint and any other value as a first print.
            if (note.PrintCount > 1)
            {
                auditory.Register(
                    Audit
                        .Event(AuditEventType.PrintDeliveryNoteReprint, message, note.Id)
                        .Text(Res.Msg.MSG_DELIVERY_NOTE_REPRINTED, Audit.String(note)));
            }
            else
            {
                auditory.Register(
                    Audit
                        .Event(AuditEventType.PrintDeliveryNote, message, note.Id)
                        .Text(Res.Msg.MSG_DELIVERY_NOTE_PRINTED, Audit.String(note)));
            }


            return new PrintDeliveryNoteResponse();
        }
    }
}
