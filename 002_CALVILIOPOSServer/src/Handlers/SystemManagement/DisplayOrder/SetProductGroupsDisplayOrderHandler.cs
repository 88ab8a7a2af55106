/*
 * Sets the display order of product groups for one POS group. Inside a transaction it passes the
 * request's POS group id and its group list to the display-order service, registers an audit event
 * listing the groups, then commits and returns an empty response. No entity is loaded here, so the
 * service receives the id itself.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.DisplayOrder
{
    public class SetProductGroupsDisplayOrderHandler : AbstractMessageHandler<SetProductGroupsDisplayOrderRequest>
    {
        #region Audit Messages
        public const string MSG_AUDIT_ACTION = "Establecido orden de visualización de grupos de productos.";
        public const string MSG_AUDIT_DETAILS = "Nuevo orden: {0}";
        #endregion

        private readonly IDisplayOrderService displayOrderService;

        private readonly IAuditEventDAO auditory;

        private readonly IPosGroupRepository posGroupRepository;

        public SetProductGroupsDisplayOrderHandler(IDisplayOrderService displayOrderService, IAuditEventDAO auditory,
            IPosGroupRepository posGroupRepository)
        {
            this.displayOrderService = displayOrderService;
            this.auditory = auditory;
            this.posGroupRepository = posGroupRepository;
        }

        public override AbstractMessage Handle(SetProductGroupsDisplayOrderRequest message)
        {
            using (IGenericTransaction tx = UnitOfWork.Current.BeginTransaction())
            {
                // ToArray copies message.Groups into an array in request order before the call, so
                // the service gets a fixed snapshot. A null Groups makes ToArray throw
                // ArgumentNullException before anything is written.
                displayOrderService.SetProductGroups(message.PosGroupId, message.Groups.ToArray());
                
                // The audit text takes no argument, because no group entity is loaded to name. The
                // new order is recorded only through the details built from message.Groups.
                auditory.Register(
                    Audit.Event(AuditEventType.StablishProductGroupsDisplayOrder, message)
                        .Text(Msg.MSG_PRODUCT_GROUPS_DISPLAY_ORDER_STABLISHED)
                        .Details(Audit.Details(message.Groups))
                );

                // Committing after the audit registration keeps the reorder and its audit entry in
                // the same transaction.
                tx.Commit();
                return new SetProductGroupsDisplayOrderResponse();
            }
        }

    }
}
