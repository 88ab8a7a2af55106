/*
 * Works out how much cash to hand back when an invoice is reopened. The invoice is loaded by id,
 * and the net cash taken by its payments is summed and returned as the response amount.
 */
namespace CALVILIO.POS.Server.Handlers.Sales.Cashdrawer
{
    using System.Linq;
    using CALVILIO.POS.Bus.Common.Messages;
    using CALVILIO.POS.Bus.Sales.Cashdrawer.Messages;
    using CALVILIO.POS.Domain.Repositories;
    using CALVILIO.POS.Server.Handlers.Common;

    public class GetCashAmountToRefundFromReopenedInvoiceHandler
        : AutoCommitMessageHandler<GetCashAmountToRefundFromReopenedInvoiceRequest>
    {
        private readonly IInvoiceRepository invoiceRepository;

        public GetCashAmountToRefundFromReopenedInvoiceHandler(IInvoiceRepository invoiceRepository)
        {
            this.invoiceRepository = invoiceRepository;
        }

        protected override AbstractMessage Process(GetCashAmountToRefundFromReopenedInvoiceRequest request)
        {
            var invoice = invoiceRepository.FindById(request.InvoiceId);

            // Only payments whose method is cash and that are not prepayments count, each adding
            // paid minus change: cash 50 with 8 change plus cash 20 with no change gives 42 + 20 =
            // 62; with no matching payments Sum gives 0.
            decimal amount = invoice.Payments
                .Where(x => x.Method.IsCash)
                .Where(x => !x.IsPrepayment)
                .Sum(x => x.PaidAmount - x.ChangeAmount);

            return new GetCashAmountToRefundFromReopenedInvoiceResponse {Amount = amount};
        }
    }
}
