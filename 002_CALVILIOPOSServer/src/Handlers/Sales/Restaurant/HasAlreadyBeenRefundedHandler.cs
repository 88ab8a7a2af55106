/*
 * Tells whether an invoice has been refunded. The response is true when the repository finds at
 * least one refund of the given invoice id, and false when it finds none.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class HasAlreadyBeenRefundedHandler : AutoCommitMessageHandler<HasAlreadyBeenRefundedRequest>
    {
        private readonly IInvoiceRepository invoiceRepository;

        public HasAlreadyBeenRefundedHandler(IInvoiceRepository invoiceRepository)
        {
            this.invoiceRepository = invoiceRepository;
        }

        protected override AbstractMessage Process(HasAlreadyBeenRefundedRequest request)
        {
            return new HasAlreadyBeenRefundedResponse
            {
                HasBeenRefunded = invoiceRepository.FindRefundsOf(request.InvoiceId).Any()
            };
        }
    }
}
