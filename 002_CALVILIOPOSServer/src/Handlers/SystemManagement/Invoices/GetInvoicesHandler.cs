/*
 * Returns the invoice records for a range of business days, filtered by the requested invoice
 * profile. The DAO result is copied into an array for the response.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Invoices
{
    public class GetInvoicesHandler : AutoCommitMessageHandler<GetInvoicesRequest> {
        private readonly IInvoiceDAO invoiceDao;

        public GetInvoicesHandler(IInvoiceDAO invoiceDao) {
            this.invoiceDao = invoiceDao;
        }

        protected override AbstractMessage Process(GetInvoicesRequest request)
        {
            var invoices = invoiceDao.FindByDateRange(request.FromBusinessDay,
                request.ToBusinessDay, request.InvoiceProfile);
            var response = new GetInvoicesResponse { Invoices = invoices.ToArray() };
            return response;
        }
    }
}
