using CALVILIO.Common.System;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public partial class ConvertoToStandardInvoiceHandler
    {
        /// <summary>
        /// The refund and the standard invoice are numbered in the training series when the basic invoice was
        /// numbered in the training serie; both are saved as soon as they are built.
        /// </summary>
        ConvertToStandardParams ConvertToStandardParams(Invoice basicInvoice, BuyerCustomer customer, Pos pos, User user)
        {
            var settings = settingsDAO.Load();
            var training = settings.TrainingBasicInvoiceSerie != null && basicInvoice.SerialNumber != null
                && basicInvoice.SerialNumber.SerieName == settings.TrainingBasicInvoiceSerie.Name;
            var refundSerie = training ? settings.TrainingBasicRefundSerie : settings.BasicRefundSerie;
            var invoiceSerie = training ? settings.TrainingStandardInvoiceSerie : settings.StandardInvoiceSerie;
            var businessDay = pos.BusinessDay ?? SystemTime.Today();

            var refund = new CreateRefundParams(DocumentType.BasicRefund, refundSerie.Next, businessDay, pos, user, null)
                .SaveUsing(invoiceRepository.Add);
            var invoice = new CreateInvoiceParams(DocumentType.StandardInvoice, invoiceSerie.Next, businessDay, pos, user, null)
                .SaveUsing(invoiceRepository.Add);
            return new ConvertToStandardParams(refund, invoice, customer);
        }
    }
}
