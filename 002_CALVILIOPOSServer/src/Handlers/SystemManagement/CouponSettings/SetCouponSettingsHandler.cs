/*
 * Replaces the coupon product list with the ids of the coupon sale formats sent in the request. It
 * then records an audit event that carries the submitted settings. The response carries no data.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Extensions;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Server.Services.Security;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.CouponSettings
{
    public class SetCouponSettingsHandler : AutoCommitMessageHandler<SetCouponSettingsRequest>
    {
        private readonly ICouponSettingsDAO dao;
        private readonly IAuditEventDAO audit;

        public SetCouponSettingsHandler(ICouponSettingsDAO dao, IAuditEventDAO audit)
        {
            this.dao = dao;
            this.audit = audit;
        }

        protected override AbstractMessage Process(SetCouponSettingsRequest request)
        {
            // The DAO gets every id in a single call. An empty format list passes an empty array.
            this.dao.SetCouponProducts(request.Settings.CouponSaleFormats.Select(x => x.Id).ToArray());

            // The audit entry stores the whole settings object as its details, not only the ids.
            this.audit.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.SaveFormatPrintSettings, request)
                                   .Text(Msg.MSG_COUPON_CONFIGURE_SETTINGS)
                                   .Details(Audit.Details(request.Settings)));

            return new SetCouponSettingsResponse();
        }
    }
}
