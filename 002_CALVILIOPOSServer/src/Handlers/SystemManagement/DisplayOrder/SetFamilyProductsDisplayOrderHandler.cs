/*
 * Sets the display order of products inside one family. Within a single transaction it looks up
 * the family by the request's id, passes it with the requested products to the display-order
 * service, and records an audit event naming the family and listing the products. It then commits
 * and returns an empty response.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.DisplayOrder
{
    public class SetFamilyProductsDisplayOrderHandler : AbstractMessageHandler<SetFamilyProductsDisplayOrderRequest>
    {
        private readonly IFamilyRepository familyRepository;

        private readonly IDisplayOrderService displayOrderService;

        private readonly IAuditEventDAO auditory;

        public SetFamilyProductsDisplayOrderHandler(IFamilyRepository familyRepository, IDisplayOrderService displayOrderService, IAuditEventDAO auditory) {
            this.familyRepository = familyRepository;
            this.auditory = auditory;
            this.displayOrderService = displayOrderService;
        }

        public override AbstractMessage Handle(SetFamilyProductsDisplayOrderRequest message)
        {
            using (IGenericTransaction tx = UnitOfWork.Current.BeginTransaction())
            {
                var family = familyRepository.FindById(message.FamilyId);
                // The family is passed on without any check. How a missing id or an empty product
                // list is handled is up to the repository and the service.
                displayOrderService.SetProductsOf(family, message.Products);

                auditory.Register(
                    Audit.Event(AuditEventType.SetFamilyProductsDisplayOrder, message)
                        .Text(Msg.MSG_PRODUCTS_DISPLAY_ORDER_ESTABLISHED, Audit.String(family))
                        .Details(Audit.Details(message.Products))
                );

                // Commit is the final step, after both the reorder and the audit registration. If
                // either of them throws, Commit is not reached and no response is returned.
                tx.Commit();
                return new SetFamilyProductsDisplayOrderResponse();
            }
        }

    }
}
