/*
 * Loads the requested invoices by id and passes them to the control roll factory. The raw bytes it
 * produces are returned in the response unchanged.
 */
using System.Collections.Generic;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Invoices {
    public class GenerateControlRollHandler : AutoCommitMessageHandler<GenerateControlRollRequest> {
        private readonly IInvoiceRepository invoiceRepository;
        private readonly IControlRollFactory controlRollFactory;

        public GenerateControlRollHandler(IInvoiceRepository invoiceRepository,
            IControlRollFactory controlRollFactory) {
            this.invoiceRepository = invoiceRepository;
            this.controlRollFactory = controlRollFactory;
        }

        protected override AbstractMessage Process(GenerateControlRollRequest request) {
            IEnumerable<Invoice> invoices = invoiceRepository.FindByIds(request.InvoiceIds);
            // The format of the bytes is up to the factory; this handler only passes them through.
            byte[] data = controlRollFactory.Create(invoices);
            return new GenerateControlRollResponse {Data = data};
        }
    }
}
