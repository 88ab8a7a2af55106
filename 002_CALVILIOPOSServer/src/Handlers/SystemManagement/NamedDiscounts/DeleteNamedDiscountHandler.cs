/*
 * Deletes a named discount together with its custom permission. The discount is loaded by id and
 * deleted, its permission is removed from each custom profile, and then the permission itself is
 * deleted. Last, an audit event naming the discount is recorded.
 */
using System.Linq;
using Castle.Core;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Server.Services.Security;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.NamedDiscounts
{
    public class DeleteNamedDiscountHandler : AutoCommitMessageHandler<DeleteNamedDiscountRequest>
    {
        private readonly INamedDiscountRepository namedDiscountRepository;
        private readonly ICustomPermissionRepository customPermissionRepository;
        private readonly IUserProfileRepository userProfileRepository;
        private readonly IAuditEventDAO auditory;

        public DeleteNamedDiscountHandler(INamedDiscountRepository namedDiscountRepository, 
            IAuditEventDAO auditory, 
            ICustomPermissionRepository customPermissionRepository, 
            IUserProfileRepository userProfileRepository)
        {
            this.namedDiscountRepository = namedDiscountRepository;
            this.auditory = auditory;
            this.customPermissionRepository = customPermissionRepository;
            this.userProfileRepository = userProfileRepository;
        }

        protected override AbstractMessage Process(DeleteNamedDiscountRequest message)
        {
            var discount = this.namedDiscountRepository.FindById(message.Id);
            this.namedDiscountRepository.Delete(discount);

            // Only profiles of type CustomProfile are touched. Each one drops the discount's
            // permission before that permission is deleted, so no profile still refers to it.
            this.userProfileRepository.FindAll().OfType<CustomProfile>().ForEach(p => p.RemoveCustomPermission(discount.Permission));
            this.customPermissionRepository.Delete(discount.Permission);

            // The discount object stays in memory after Delete, so its text can still be used in
            // the audit message.
            this.auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.NamedDiscountsDeleted, message)
                                        .Text(Msg.MSG_NAMED_DISCOUNT_DELETED, Audit.String(discount)));

            return new DeleteNamedDiscountResponse();
        }
    }
}
