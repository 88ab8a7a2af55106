/*
 * Builds the refund settings from every stored payment method. It returns all methods mapped to
 * DTOs, the subset flagged as valid for refunds, and the one method flagged as refund voucher, if
 * any. Nothing is written here; SetRefundSettingsHandler writes the same two flags back.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.RefundSettings
{
    public class GetRefundSettingsHandler : AutoCommitMessageHandler<GetRefundSettingsRequest>
    {
        private readonly IPaymentMethodRepository repository;
        private readonly IMapper<PaymentMethod, PaymentMethodDTO> mapper;

        public GetRefundSettingsHandler(IPaymentMethodRepository repository, 
                                        IMapper<PaymentMethod, PaymentMethodDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetRefundSettingsRequest request)
        {
            var paymentMethods = repository.FindAll();
            // SingleOrDefault returns null when no method is flagged and throws
            // InvalidOperationException if two or more are. The null case drives both PrintVoucher
            // and VoucherPaymentMethod below.
            var refundVoucherPaymentMethod = paymentMethods.SingleOrDefault(x => x.IsRefundVoucher);

            // When no voucher method exists, a blank PaymentMethodDTO is sent instead of null, so
            // readers of VoucherPaymentMethod always get an object.
            return new GetRefundSettingsResponse
            {
                Settings = new RefundSettingsDTO
                {
                    ExistingPaymentMethods = paymentMethods.Select(x => mapper.Map(x)).ToArray(),
                    AllowedPaymentMethods = paymentMethods.Where(x => x.IsValidForRefund).Select(x => mapper.Map(x)).ToArray(),
                    PrintVoucher = refundVoucherPaymentMethod != null,
                    VoucherPaymentMethod = refundVoucherPaymentMethod != null ? mapper.Map(refundVoucherPaymentMethod) : new PaymentMethodDTO()
                }
            };
        }
    }
}
