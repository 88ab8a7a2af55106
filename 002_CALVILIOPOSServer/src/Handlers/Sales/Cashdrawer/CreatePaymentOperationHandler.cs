/*
 * Builds a payment operation template for a point of sale. Every payment method the repository
 * returns is turned into a DTO with a zero amount. The point of sale's current amount is given as
 * the maximum change available. No entity is changed.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Cashdrawer.DTOs;
using CALVILIO.POS.Bus.Sales.Cashdrawer.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.Sales.Cashdrawer
{
    public class CreatePaymentOperationHandler : AutoCommitMessageHandler<CreatePaymentOperationRequest>
    {
        private readonly IPaymentMethodRepository paymentRepository;
        private readonly IPosRepository posRepository;

        public CreatePaymentOperationHandler(IPaymentMethodRepository paymentRepository, IPosRepository posRepository)
        {
            this.paymentRepository = paymentRepository;
            this.posRepository = posRepository;
        }

        protected override AbstractMessage Process(CreatePaymentOperationRequest request)
        {
            // Select is deferred, so the DTOs are built only when ToArray runs below, after the
            // point of sale has been loaded. Amount starts at 0 for every method, and method flags
            // such as GiveChange and AllowOverPaid are copied as they stand. If the repository
            // returns no methods, Payments is an empty array.
            var payments = paymentRepository.FindAll().Select(p => new PaymentDTO
                                                                       {
                                                                           AllowOverPaid = p.AllowOverPaid,
                                                                           Amount = 0,
                                                                           GiveChange = p.GiveChange,
                                                                           IsCash = p.IsCash,
                                                                           MethodId = p.Id,
                                                                           MethodName = p.Name,
                                                                           IsRefundVoucher = p.IsRefundVoucher,
                                                                           IsValidForRefund = p.IsValidForRefund,
                                                                           AllowExtraInformation = p.AllowExtraInformation
                                                                       });
            var pos = posRepository.FindById(request.PosId);
            // The change limit is the amount currently held at the point of sale. For example, a
            // point of sale holding 80 reports MaxAvailableChange = 80.
            var maxAvailableChange = pos.CurrentAmount;

            return new CreatePaymentOperationResponse
                       {
                           PaymentOperation = new PaymentOperationDTO
                                                  {
                                                      Payments = payments.ToArray(),
                                                      MaxAvailableChange = maxAvailableChange
                                                  }
                       };
        }
    }
}
