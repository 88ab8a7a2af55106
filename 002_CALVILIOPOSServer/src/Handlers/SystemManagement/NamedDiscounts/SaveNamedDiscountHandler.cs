/*
 * Saves a named discount from its edit form and creates it when the id matches nothing.
 * GetNamedDiscount finds or builds the entity and copies the form onto it. Process then saves the
 * permission before the discount and records an audit event with the discount's text and details.
 * No form value is checked here.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Server.Services.Security;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.NamedDiscounts
{
    public class SaveNamedDiscountHandler : AutoCommitMessageHandler<SaveNamedDiscountRequest>
    {
        private readonly INamedDiscountRepository discountRepository;
        private readonly ICustomPermissionRepository permissionRepository;
        private readonly IAuditEventDAO auditory;
        private readonly IStyleService styleService;
        
        public SaveNamedDiscountHandler(INamedDiscountRepository discountRepository, 
            IAuditEventDAO auditory, 
            ICustomPermissionRepository permissionRepository,
            IStyleService styleService)
        {
            this.discountRepository = discountRepository;
            this.auditory = auditory;
            this.permissionRepository = permissionRepository;
            this.styleService = styleService;
        }

        protected override AbstractMessage Process(SaveNamedDiscountRequest request)
        {
            var discount = GetNamedDiscount(request.Data);
            // The permission is saved before the discount that refers to it.
            this.permissionRepository.Save(discount.Permission);
            this.discountRepository.Save(discount);

            this.auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.SaveNamedDiscount, request)
                                            .Text(Msg.MSG_NAMED_DISCOUNT_SAVED, Audit.String(discount))
                                            .Details(Audit.Details(discount)));

            return new SaveNamedDiscountResponse();
        }

        private NamedDiscount GetNamedDiscount(Bus.SystemManagement.DTOs.NamedDiscountForEditionDTO dto)
        {
            // A null lookup gives a new discount with a fresh ticket-level permission. The lines
            // below overwrite the constructor values, so new and existing discounts end up with
            // the same field values.
            var discount = this.discountRepository.FindById(dto.Id) ??
                (new NamedDiscount(dto.Name, dto.Code, dto.Percentage / 100,
                                   new CustomPermission(dto.Name.Trim(), CustomPermissionApplicationType.Ticket),
                                   dto.Type));
            discount.Name = dto.Name.Trim();
            // Rate holds the percentage divided by 100, so a form value of 15 is stored as 15 /
            // 100.
            discount.Rate = dto.Percentage / 100;
            // OrderDiscount gets the ticket discount permission text and any other type gets the
            // line discount text. Both are built from the trimmed name.
            var permissionName = dto.Type == NamedDiscountType.OrderDiscount ?
                Localize.Text(Msg.MSG_TICKET_DISCOUNT_PERMISSION_NAME, discount.Name) :
                Localize.Text(Msg.MSG_TICKET_LINE_DISCOUNT_PERMISSION_NAME, discount.Name);
            discount.Permission.Name = permissionName;
            discount.Type = dto.Type;
            discount.Code = dto.Code;
            this.styleService.Synchronize(dto.Style, discount.Style);
            return discount;
        }
    }
}
