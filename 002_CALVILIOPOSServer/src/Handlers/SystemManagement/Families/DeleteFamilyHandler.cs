/*
 * Deletes the family with the requested id and writes an audit event. Before the family is
 * removed, every product that belongs to it is detached. This handler derives from
 * AutoCommitMessageHandler and implements Process, so it opens no transaction of its own.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.Common.Extensions;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Families
{
    [Handler]
    public class DeleteFamilyHandler : AutoCommitMessageHandler<DeleteFamilyRequest>
    {
        private readonly IFamilyRepository familyRepository;
        private readonly IProductRepository productRepository;
        private readonly IAuditEventDAO auditory;

        public DeleteFamilyHandler(IFamilyRepository familyRepository,
            IAuditEventDAO auditory,
            IProductRepository productRepository)
        {
            this.familyRepository = familyRepository;
            this.productRepository = productRepository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(DeleteFamilyRequest message)
        {
            var family = familyRepository.FindById(message.Id);
            
            // Products are unlinked before the delete so that none is left pointing at the removed
            // family.
            productRepository.FindByFamily(family).Each(x => x.Family = null);
            familyRepository.Delete(family);
            
            // The audit text is built from the family object after Delete has been called, using
            // the instance already loaded in memory.
            auditory.Register(Audit.Event(AuditEventType.FamilyDeleted, message).Text(Res.Msg.MSG_FAMILY_DELETED, Audit.String(family)));
            
            return new DeleteFamilyResponse();
        }
    }
}
