/*
 * Maps a CloseSalesOrderParamsDTO into CreateInvoiceParams for invoice creation. This declaration
 * holds only the collaborators, received through the constructor and kept in readonly fields. They
 * are repositories for points of sale, users and invoices, a mapper from payment DTOs to
 * CollectAmount arrays, settings access, and a cost price calculator.
 */
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.Common;
using CALVILIO.Common.Exceptions;
using CALVILIO.Common.Extensions;
using CALVILIO.Common.System;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public partial class CloseSalesOrderParamsDTOToCreateInvoiceParamsMapper : IMapper<CloseSalesOrderParamsDTO, CreateInvoiceParams>
    {
        private readonly IPosRepository posRepository;
        private readonly IUserRepository userRepository;
        /// <summary>
        /// Converts a whole array of PaymentDTO into an array of CollectAmount in a single call.
        /// </summary>
        private readonly IMapper<PaymentDTO[], CollectAmount[]> paymentsMapper;
        private readonly ISystemSettingsDAO settingsDAO;
        private readonly IInvoiceRepository invoiceRepository;
        private readonly ICostPriceCalculator costPriceCalculator;

        /// <summary>
        /// Each dependency is stored as given, with no null checks.
        /// </summary>
        public CloseSalesOrderParamsDTOToCreateInvoiceParamsMapper(IPosRepository posRepository, IUserRepository userRepository, IMapper<PaymentDTO[], CollectAmount[]> paymentsMapper, ISystemSettingsDAO settingsDAO, IInvoiceRepository invoiceRepository, ICostPriceCalculator costPriceCalculator)
        {
            this.posRepository = posRepository;
            this.invoiceRepository = invoiceRepository;
            this.costPriceCalculator = costPriceCalculator;
            this.settingsDAO = settingsDAO;
            this.paymentsMapper = paymentsMapper;
            this.userRepository = userRepository;
        }
    }
}
