using CALVILIO.Common.System;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public partial class CreateInvoiceParamsDTOToCreateInvoiceParamsMapper
    {
        /// <summary>
        /// An invoice type asked for (a named customer's invoice) makes a standard invoice, else a basic one;
        /// training mode numbers it in the training serie. The invoice is saved as soon as it is built.
        /// </summary>
        public CreateInvoiceParams Map(CreateInvoiceParamsDTO source)
        {
            var pos = posRepository.FindById(source.PosId);
            return InvoiceParamsFactory.Create(settingsDAO.Load(), source.InvoiceType, source.IsTrainingMode, pos,
                    userRepository.FindById(source.UserId), amountMapper.Map(source.Payments ?? new PaymentDTO[0]))
                .SaveUsing(invoiceRepository.Add);
        }
    }

    static class InvoiceParamsFactory
    {
        public static bool IsStandard(string invoiceType)
        {
            return !string.IsNullOrEmpty(invoiceType);
        }

        public static CreateInvoiceParams Create(Domain.SystemSettings settings, string invoiceType, bool training, Pos pos, User user, CollectAmount[] payments)
        {
            var standard = IsStandard(invoiceType);
            var serie = standard
                ? (training ? settings.TrainingStandardInvoiceSerie : settings.StandardInvoiceSerie)
                : (training ? settings.TrainingBasicInvoiceSerie : settings.BasicInvoiceSerie);
            return new CreateInvoiceParams(standard ? DocumentType.StandardInvoice : DocumentType.BasicInvoice, serie.Next,
                pos.BusinessDay ?? SystemTime.Today(), pos, user, payments);
        }
    }
}
