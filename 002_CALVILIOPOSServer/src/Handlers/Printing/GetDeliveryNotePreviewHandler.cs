/*
 * Answers a delivery note preview request by loading the point of sale and the delivery note by
 * the ids in the message. The print job factory builds a job for that pair, the job's preview is
 * taken instead of printing, and the domain preview is mapped to a PrintPreviewDTO for the
 * response.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Printing.DTOs;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.Printing
{
    public class GetDeliveryNotePreviewHandler : AutoCommitMessageHandler<GetDeliveryNotePreviewRequest>
    {
        private readonly IPrintJobFactory printJobFactory;
        private readonly IDeliveryNoteRepository noteRepository;
        private readonly IPosRepository posRepository;
        /// <summary>
        /// Converts the domain PrintPreview into the DTO that is sent back on the bus.
        /// </summary>
        private readonly IMapper<Domain.Printing.Tickets.PrintPreview, PrintPreviewDTO> mapper;

        public GetDeliveryNotePreviewHandler(IDeliveryNoteRepository noteRepository, IPosRepository posRepository, IMapper<Domain.Printing.Tickets.PrintPreview, PrintPreviewDTO> mapper,
            IPrintJobFactory printJobFactory)
        {
            this.noteRepository = noteRepository;
            this.printJobFactory = printJobFactory;
            this.mapper = mapper;
            this.posRepository = posRepository;
        }

        protected override AbstractMessage Process(GetDeliveryNotePreviewRequest message)
        {
            var pos = posRepository.FindById(message.PosId);
            var note = noteRepository.FindById(message.DeliveryNoteId);

            // Only GetPrintPreview is called on the job, so nothing is sent to a printer here.
            var printPreview = printJobFactory.CreatePrintJob(pos, note).GetPrintPreview();

            return new GetDeliveryNotePreviewResponse
            {
                Preview = mapper.Map(printPreview)
            };
        }
    }
}
