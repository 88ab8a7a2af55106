/*
 * Loads one EPL label by id and returns its edition DTO for the edit form. Handle is overridden
 * directly and opens no transaction, unlike the sibling EPL handlers that wrap their repository
 * calls in one.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Printing.Labels;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.EplLabels
{
    public class EditEplLabelHandler : AbstractMessageHandler<EditEplLabelRequest>
    {
        private readonly IEplLabelRepository repository;
        private readonly IMapper<EplLabel, EplLabelForEditionDTO> mapper;

        public EditEplLabelHandler(IEplLabelRepository repository, IMapper<EplLabel, EplLabelForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(EditEplLabelRequest message)
        {
            var templatePrint = this.repository.FindById(message.Id);
            // The DTO keeps the stored Id, so saving it later updates this label.
            var dto = this.mapper.Map(templatePrint);
            return new EditEplLabelResponse {Data = dto};
        }
    }
}
