/*
 * Converts an invoice-creation DTO into domain CreateInvoiceParams. The class is partial; its
 * constructor receives repositories for points of sale, users and invoices, a mapper from payment
 * DTOs to collected amounts, system settings and a cost price calculator, and keeps each in a
 * readonly field for the mapping code to use.
 */
namespace CALVILIO.POS.Server.Mappers.Impl
{
    using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
    using CALVILIO.POS.Domain.Documents;
    using CALVILIO.POS.Domain.Repositories;
    using CALVILIO.POS.Domain.Services;

    public partial class CreateInvoiceParamsDTOToCreateInvoiceParamsMapper
        : IMapper<CreateInvoiceParamsDTO, CreateInvoiceParams>
    {
        private readonly ISystemSettingsDAO settingsDAO;
        private readonly IPosRepository posRepository;
        private readonly IUserRepository userRepository;
        private readonly IInvoiceRepository invoiceRepository;
        private readonly IMapper<PaymentDTO[], CollectAmount[]> amountMapper;
        private readonly ICostPriceCalculator costPriceCalculator;

        /// <summary>
        /// Parameter order differs from field order; each argument is simply stored in the field of
        /// the same type.
        /// </summary>
        public CreateInvoiceParamsDTOToCreateInvoiceParamsMapper(
            IPosRepository posRepository,
            IUserRepository userRepository,
            IMapper<PaymentDTO[], CollectAmount[]> amountMapper,
            ISystemSettingsDAO settingsDAO,
            IInvoiceRepository invoiceRepository,
            ICostPriceCalculator costPriceCalculator)
        {
            this.posRepository = posRepository;
            this.invoiceRepository = invoiceRepository;
            this.costPriceCalculator = costPriceCalculator;
            this.settingsDAO = settingsDAO;
            this.userRepository = userRepository;
            this.amountMapper = amountMapper;
        }
    }
}
