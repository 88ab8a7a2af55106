/*
 * Applies refund settings by rewriting the IsValidForRefund and IsRefundVoucher flags on every
 * stored payment method from the request. The changes are made on the loaded entities; no explicit
 * save call appears here.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.Common.Extensions;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.RefundSettings
{
    public class SetRefundSettingsHandler : AutoCommitMessageHandler<SetRefundSettingsRequest>
    {
        private readonly IPaymentMethodRepository repository;

        public SetRefundSettingsHandler(IPaymentMethodRepository repository)
        {
            this.repository = repository;
        }

        protected override AbstractMessage Process(SetRefundSettingsRequest request)
        {
            var paymentMethods = repository.FindAll();
            paymentMethods.Each(m =>
            {
                // A method is refund-valid exactly when its Id appears in AllowedPaymentMethods,
                // and omitted methods are cleared. For example, allowed Ids {2,5} leave only
                // methods 2 and 5 flagged.
                m.IsValidForRefund = request.Settings.AllowedPaymentMethods.Any(a => a.Id == m.Id);
                // Only methods whose Id equals the voucher Id are flagged. With PrintVoucher
                // false, every method's flag is cleared.
                m.IsRefundVoucher = request.Settings.PrintVoucher &&
                                    m.Id == request.Settings.VoucherPaymentMethod.Id;
            });

            return new SetRefundSettingsResponse();
        }
    }
}
