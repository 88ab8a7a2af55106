/*
 * Reorders the products of one category: inside a single transaction it loads the category by the
 * request's id, hands it and the requested product list to the display-order service, registers an
 * audit event naming the category and listing the products, then commits and returns an empty
 * response. The audit entry is registered before Commit, so it is committed together with the new
 * order.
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
    public class SetCategoryProductsDisplayOrderHandler : AbstractMessageHandler<SetCategoryProductsDisplayOrderRequest>
    {
        private readonly ICategoryRepository categoryRepository;

        private readonly IDisplayOrderService displayOrderService;

        private readonly IAuditEventDAO auditory;

        public SetCategoryProductsDisplayOrderHandler(ICategoryRepository categoryRepository, IDisplayOrderService displayOrderService, IAuditEventDAO auditory) {
            this.categoryRepository = categoryRepository;
            this.auditory = auditory;
            this.displayOrderService = displayOrderService;
        }

        public override AbstractMessage Handle(SetCategoryProductsDisplayOrderRequest message)
        {
            using (IGenericTransaction tx = UnitOfWork.Current.BeginTransaction())
            {
                var category = categoryRepository.FindById(message.CategoryId);
                // The product list is passed on exactly as received. This handler does not check
                // it, so any ordering rules are enforced by the service.
                displayOrderService.SetProductsOf(category, message.Products);
                
                auditory.Register(
                    Audit.Event(AuditEventType.SetCategoryProductsDisplayOrder, message)
                        .Text(Msg.MSG_PRODUCTS_DISPLAY_ORDER_ESTABLISHED, Audit.String(category))
                        .Details(Audit.Details(message.Products))
                );

                // The response is built only after Commit returns. A caller that receives it
                // therefore knows the order and its audit entry were committed, and an exception
                // in any earlier step skips Commit.
                tx.Commit();
                return new SetCategoryProductsDisplayOrderResponse();
            }
        }

    }
}
