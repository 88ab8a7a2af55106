/*
 * Copies a payment method's id, name and behaviour flags into a flat DTO, one property each, with
 * no lookups or dependencies.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.Stack;

namespace CALVILIO.POS.Server.Mappers.Impl {

    public class PaymentMethodToPaymentMethodDTOMapper : IMapper<PaymentMethod, PaymentMethodDTO> {

        public PaymentMethodDTO Map(PaymentMethod source) {
            // A new PaymentMethod flag only reaches the client if it is also copied here.
            return new PaymentMethodDTO {
                Id = source.Id,
                AllowOverPaid = source.AllowOverPaid,
                GiveChange = source.GiveChange,
                IncludeInBalance = source.IncludeInBalance,
                Name = source.Name,
                OpenCashDrawer = source.OpenCashDrawer,
                IsCash = source.IsCash,
                AllowExtraInformation = source.AllowExtraInformation
            };
        }

    }

}
