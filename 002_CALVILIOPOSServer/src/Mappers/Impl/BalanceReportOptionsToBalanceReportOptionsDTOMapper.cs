/*
 * Copies the five include flags of the balance report options one-to-one into a new DTO.
 */
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class BalanceReportOptionsToBalanceReportOptionsDTOMapper : IMapper<BalanceReportOptions, BalanceReportOptionsDTO>
    {
        /// <summary>
        /// Each flag is copied under the same name, so a new option needs adding here too or it is
        /// lost from the DTO.
        /// </summary>
        public BalanceReportOptionsDTO Map(BalanceReportOptions source)
        {
            return new BalanceReportOptionsDTO
            {
                IncludeProductSales = source.IncludeProductSales,
                IncludeUserSales = source.IncludeUserSales,
                IncludeFamilySales = source.IncludeFamilySales,
                IncludeDiscrepancyAmount = source.IncludeDiscrepancyAmount,
                IncludeInvitationsByUser = source.IncludeInvitationsByUser
            };
        }
    }
}
