/*
 * Builds an unsaved copy of an ESC/POS template for the editor. The stored template is loaded and
 * mapped to its edition DTO, then given id 0 and a localized "copy of" name. The DTO is returned
 * without anything being written.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Common.Localization;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PrintTemplates
{
 [AutoCommitAttribute]
[HandlessAttribute(typeof(DuplicateEscPosTemplateRequest))]
public class DuplicateEscPosTemplateHandler :
    AbstractMessageHandler<DuplicateEscPosTemplateRequest>
    {
    private readonly IPrintTemplateRepository repository;
    private readonly IMapper<EscPosTemplate, EscPosTemplateForEditionDTO> mapper;
    public DuplicateEscPosTemplateHandler(IPrintTemplateRepository repository, IMapper<EscPosTemplate, EscPosTemplateForEditionDTO> mapper)
        {
        this.repository = repository;
        this.mapper = mapper;
        }

    public override AbstractMessage Handle(DuplicateEscPosTemplateRequest message)
        {
        using (IGenericTransaction transaction = UnitOfWork.Current.BeginTransaction())
            {
            EscPosTemplate toDuplicate = repository.FindById<EscPosTemplate>(message.Id);
            EscPosTemplateForEditionDTO dto = this.mapper.Map(toDuplicate);
            // Clearing the id leaves the copy with no reference to the source template's identity.
            dto.Id = 0;
            // The localized text wraps the source name, so the copy's name differs from the
            // original's.
            dto.Name =Localize.Text( Res.Msg.MSG_COPY_OF, dto.Name);

            // The transaction is rolled back because nothing is persisted here; the response holds
            // only the DTO for the client to edit and save later.
            transaction.Rollback();
            return new DuplicateEscPosTemplateResponse{Data=dto};
            }
        }
    }
}
