/*
 * Loads one ESC/POS template by the requested id and returns it mapped to its edition DTO, so a
 * client can edit it. Unlike the duplicate, list and save handlers, it opens no explicit
 * transaction and writes nothing.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PrintTemplates
{
 [AutoCommitAttribute]
[HandlessAttribute(typeof(EditEscPosTemplateRequest))]
public class EditEscPosTemplateHandler :
    AbstractMessageHandler<EditEscPosTemplateRequest>
    {
    private readonly IPrintTemplateRepository repository;
    private readonly IMapper<EscPosTemplate, EscPosTemplateForEditionDTO> mapper;
    public EditEscPosTemplateHandler(IPrintTemplateRepository repository, IMapper<EscPosTemplate, EscPosTemplateForEditionDTO> mapper)
        {
        this.repository = repository;
        this.mapper = mapper;
        }

    public override AbstractMessage Handle(EditEscPosTemplateRequest message)
        {
        // The found template goes straight to the mapper, with no check for an unknown id.
        EscPosTemplate template = repository.FindById<EscPosTemplate>(message.Id);
        var response = new EditEscPosTemplateResponse();
        response.Data = this.mapper.Map(template);

        return response;
        }
    }
}
