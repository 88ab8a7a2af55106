/*
 * Keeps the repositories, settings DAO, payment mapper and cost price calculator used to turn an
 * invoice-parameters DTO into refund parameters. It also provides a helper that reverses the sign
 * of the DTO's payments.
 */
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Services;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public partial class CreateInvoiceParamsDTOToCreateRefundParamsMapper : IMapper<CreateInvoiceParamsDTO, CreateRefundParams> {
        private readonly ISystemSettingsDAO settingsDAO;
        private readonly IPosRepository posRepository;
        private readonly IUserRepository userRepository;
        private readonly IMapper<PaymentDTO[], CollectAmount[]> amountMapper;
        private readonly IDeliveryNoteRepository deliveryNoteRepository;
        private readonly IInvoiceRepository invoiceRepository;
        private readonly ICostPriceCalculator costPriceCalculator;

        /// <summary>
        /// All dependencies are only stored here; the constructor does no lookups.
        /// </summary>
        public CreateInvoiceParamsDTOToCreateRefundParamsMapper(
            IPosRepository posRepository,
            IUserRepository userRepository,
            IMapper<PaymentDTO[], CollectAmount[]> amountMapper, ISystemSettingsDAO settingsDAO, IDeliveryNoteRepository deliveryNoteRepository, IInvoiceRepository invoiceRepository, ICostPriceCalculator costPriceCalculator)
        {
            this.posRepository = posRepository;
            this.invoiceRepository = invoiceRepository;
            this.costPriceCalculator = costPriceCalculator;
            this.deliveryNoteRepository = deliveryNoteRepository;
            this.settingsDAO = settingsDAO;
            this.userRepository = userRepository;
            this.amountMapper = amountMapper;
        }

        /// <summary>
        /// Changes the caller's DTO in place instead of returning a copy. Each payment's Amount is
        /// multiplied by -1, so 25.00 becomes -25.00. Calling it twice restores the original signs,
        /// so it must be applied only once per DTO.
        /// </summary>
        private void InvertPayments(CreateInvoiceParamsDTO source)
        {
            source.Payments.Each(x => x.Amount *= -1);
        }
    }
}
