/*
 * Deletes one scale counter by Id and records an audit event naming it. The entity is loaded
 * first, so the delete and the audit text use the same object.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.ScaleCounters
{
    public class DeleteScaleCounterHandler : AutoCommitMessageHandler<DeleteScaleCounterRequest>
    {
        private readonly IScaleCounterRepository repository;
        private readonly IAuditEventDAO auditory;
        

        public DeleteScaleCounterHandler( IScaleCounterRepository repository, IAuditEventDAO auditory)
        {
            
            this.repository = repository;
            this.auditory = auditory;
            
        }

        protected override AbstractMessage Process(DeleteScaleCounterRequest request)
        {

            // The loaded entity is what Delete receives. What happens for an unknown Id depends on
            // the repository's FindById and Delete.
            var product = repository.FindById(request.Id);
            repository.Delete(product);

            // Audit.String(product) is evaluated after Delete, so it relies on the in-memory
            // entity still holding its values.
            auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.ScaleCounterValidationFailed, request).Text(Msg.MSG_SCALE_COUNTER_DELETED, Audit.String(product)));
            
            return new DeletePriceListResponse();
        }
    }
}
