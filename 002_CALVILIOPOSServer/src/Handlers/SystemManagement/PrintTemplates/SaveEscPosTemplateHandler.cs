/*
 * Saves an ESC/POS template sent by the client. The edition DTO is mapped to a domain template,
 * saved through the repository, and an audit event describing the saved template is registered.
 * All of this runs in one transaction, which is committed before an empty response is returned.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.Stack.Persistence;


namespace CALVILIO.POS.Server.Handlers.SystemManagement.PrintTemplates
{
 [AutoCommitAttribute]
[HandlessAttribute(typeof(SaveEscPosTemplateRequest))]
public class SaveEscPosTemplateHandler :
    AbstractMessageHandler<SaveEscPosTemplateRequest>
    {
    private readonly IPrintTemplateRepository repository;
    private readonly IMapper<EscPosTemplateForEditionDTO, EscPosTemplate> mapper;
    private readonly IAuditEventDAO auditory;

    public SaveEscPosTemplateHandler(IPrintTemplateRepository repository,
                                        IAuditEventDAO auditory,
                                        IMapper<EscPosTemplateForEditionDTO, EscPosTemplate> mapper)
        {
        this.repository = repository;
        this.mapper = mapper;
        this.auditory = auditory;
        }
        
    public override AbstractMessage Handle(SaveEscPosTemplateRequest message)
        {
        using (var transaction = UnitOfWork.Current.BeginTransaction())
            {
            // The mapper decides whether this yields a new template or an existing one; the
            // handler only saves whatever it returns.
            EscPosTemplate template = this.mapper.Map(message.Data);

            //Save and commit changes
            repository.Save(template);
        
            //Set audit
            auditory.Register(Audit.Event(AuditEventType.TemplateSaved, message).Text(Res.Msg.MSG_TEMPLATE_SAVED, Audit.String(template)).Details(Audit.Details(template)));

            // Commit follows the audit registration, so both the save and the audit call run
            // inside the same transaction.
            transaction.Commit();
            }

        // The response carries no data, so the client only learns that the save completed.
        return new SaveEscPosTemplateResponse();
        }
    }
}
