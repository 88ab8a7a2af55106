using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Domain.Documents;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public partial class CloseSalesOrderParamsDTOToCreateInvoiceParamsMapper
    {
        /// <summary>The invoice that closes a sales order: same rules of type and serie as any invoice.</summary>
        public CreateInvoiceParams Map(CloseSalesOrderParamsDTO source)
        {
            var pos = posRepository.FindById(source.PosId);
            return InvoiceParamsFactory.Create(settingsDAO.Load(), source.InvoiceType, source.IsTrainingMode, pos,
                userRepository.FindById(source.UserId), paymentsMapper.Map(source.Payments ?? new PaymentDTO[0]));
        }
    }
}
