/*
 * Maps incoming payment DTOs to collect amounts by pairing each with its stored payment method,
 * adding a zero cash entry when no payment is flagged as cash.
 */
using System.Linq;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Common;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Repositories;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class ArrayOfPaymentDTOToArrayOfCollectAmountMapper : IMapper<PaymentDTO[], CollectAmount[]>
    {
        private readonly IPaymentMethodRepository repository;

        public ArrayOfPaymentDTOToArrayOfCollectAmountMapper(IPaymentMethodRepository repository)
        {
            this.repository = repository;
        }

        public CollectAmount[] Map(PaymentDTO[] source)
        {
            var methods = repository.FindAll();
            // This runs before any mapping, so it throws unless exactly one method is marked as
            // cash, even when a cash payment is present.
            var cashMethod = methods.Single(x => x.IsCash);
            // This is an inner join on method id, so payments with an unknown id are dropped, and
            // repeated ids each keep their own entry in source order.
            var collectAmounts =
                source.Join(methods, dto => dto.MethodId, m => m.Id, (dto, m) => new CollectAmount(m, dto.Amount, dto.ExtraInformation));
            // This tests the DTO's own cash flag, not the matched method's.
            if (!source.Any(x => x.IsCash))
            {
                collectAmounts = collectAmounts.Concat(new CollectAmount(cashMethod, 0m, "").AsArray());
            }
            return collectAmounts.ToArray();
        }
    }
}
