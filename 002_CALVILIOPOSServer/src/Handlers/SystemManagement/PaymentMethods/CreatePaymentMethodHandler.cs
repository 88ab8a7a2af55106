/*
 * Builds a blank payment method and maps it to the payment method DTO, so the client receives
 * default values for a new payment method form. This mirrors CreateFamilyHandler: the new object
 * is not handed to any repository, and the transaction is committed right after mapping.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PaymentMethods
{
    [Handler]
    public class CreatePaymentMethodHandler : AbstractMessageHandler<CreatePaymentMethodRequest>
    {
        private readonly IMapper<PaymentMethod, Bus.SystemManagement.DTOs.PaymentMethodDTO> mapper;

        public CreatePaymentMethodHandler(IMapper<PaymentMethod, Bus.SystemManagement.DTOs.PaymentMethodDTO> mapper)
        {
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(CreatePaymentMethodRequest message)
        {
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                var paymentMethod = new PaymentMethod();
                // The DTO returned here is the only output. The PaymentMethod instance itself is
                // not returned or stored by this handler.
                var resultDto = mapper.Map(paymentMethod);
                tx.Commit();

                return new CreatePaymentMethodResponse { Data = resultDto };
            }
        }
    }
}
