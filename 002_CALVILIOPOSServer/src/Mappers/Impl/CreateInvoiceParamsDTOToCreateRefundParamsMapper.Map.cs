using CALVILIO.Common.System;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Domain.Documents;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public partial class CreateInvoiceParamsDTOToCreateRefundParamsMapper
    {
        /// <summary>
        /// A refund gives the money back: the payments come in as positive amounts and are stored negative.
        /// It is numbered in the refund serie of its kind (standard or basic, training or not) and saved when built.
        /// </summary>
        public CreateRefundParams Map(CreateInvoiceParamsDTO source)
        {
            var settings = settingsDAO.Load();
            var pos = posRepository.FindById(source.PosId);
            var standard = InvoiceParamsFactory.IsStandard(source.InvoiceType);
            var serie = standard
                ? (source.IsTrainingMode ? settings.TrainingStandardRefundSerie : settings.StandardRefundSerie)
                : (source.IsTrainingMode ? settings.TrainingBasicRefundSerie : settings.BasicRefundSerie);
            source.Payments = source.Payments ?? new PaymentDTO[0];
            InvertPayments(source);
            return new CreateRefundParams(standard ? DocumentType.StandardRefund : DocumentType.BasicRefund, serie.Next,
                    pos.BusinessDay ?? SystemTime.Today(), pos, userRepository.FindById(source.UserId), amountMapper.Map(source.Payments))
                .SaveUsing(invoiceRepository.Add);
        }
    }
}
