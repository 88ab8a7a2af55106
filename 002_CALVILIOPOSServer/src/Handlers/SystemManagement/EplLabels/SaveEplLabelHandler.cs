/*
 * Saves an EPL label from the edit form and records an EplLabelSaved audit event within one
 * transaction. GetTemplate creates or loads the entity, the repository saves it and the audit
 * entry is registered before the transaction is committed. The response is returned after the
 * using block ends.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Printing.Labels;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.EplLabels
{
    public class SaveEplLabelHandler : AbstractMessageHandler<SaveEplLabelRequest>
    {
        private readonly IEplLabelRepository repository;
        private readonly IAuditEventDAO auditory;

        public SaveEplLabelHandler(IEplLabelRepository repository, IAuditEventDAO auditory)
        {
            this.repository = repository;
            this.auditory = auditory;
        }

        public override AbstractMessage Handle(SaveEplLabelRequest message)
        {
            using (IGenericTransaction transaction = UnitOfWork.Current.BeginTransaction())
            {
                var template = this.GetTemplate(message.Data);
                this.repository.Save(template);
                this.auditory.Register(Audit.Event(AuditEventType.EplLabelSaved, message).Text(Res.Msg.MSG_EPL_LABEL_SAVED, Audit.String(template)));
                // Commit comes last so the save and the audit entry are committed together. If
                // either of them throws, Commit is never reached.
                transaction.Commit();
            }

            return new SaveEplLabelResponse();
        }

        private EplLabel GetTemplate(EplLabelForEditionDTO dto)
        {
            // Id 0, which DuplicateEplLabelHandler sets on copies, creates a new label; any other
            // id loads the stored one for overwriting.
            var eplLabel = dto.Id == 0 ? new EplLabel() : this.repository.FindById(dto.Id);
            eplLabel.Name = dto.Name.Trim();
            // The content is copied as sent, without trimming, unlike Name.
            eplLabel.EplContent = dto.EplContent;
            return eplLabel;
        }
    }
}
