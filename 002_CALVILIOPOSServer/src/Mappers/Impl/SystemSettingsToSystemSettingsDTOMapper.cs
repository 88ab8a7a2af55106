/*
 * Builds the DTO used to edit system settings from the SystemSettings entity. Boolean flags are
 * copied directly, and each configured document series is converted by the injected series mapper.
 * The series repository supplies the list of series that can be chosen.
 */
using System;
using System.Linq;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class SystemSettingsToSystemSettingsDTOMapper : IMapper<SystemSettings, SystemSettingsDTO>
    {
        private readonly ISerieRepository serieRepository;
        private readonly IMapper<Serie, SerieInListDTO> serieMapper;

        public SystemSettingsToSystemSettingsDTOMapper(ISerieRepository serieRepository, IMapper<Serie, SerieInListDTO> serieMapper)
        {
            this.serieRepository = serieRepository;
            this.serieMapper = serieMapper;
        }

        public SystemSettingsDTO Map(SystemSettings source)
        {
            // Auto close is enabled exactly when AutoCloseTime has a value, and the time is
            // carried as a time of day added to a fixed base day. A setting of 22:30 becomes that
            // day at 22:30, and no setting becomes that day at midnight. ExistingSeries leaves out
            // training series. The ticket and ticket-refund selections come from the basic invoice
            // and basic refund series.
            return new SystemSettingsDTO
                       {
                           Id = source.Id,
                           IncludeFamilySalesInSystemCloseOut = source.IncludeFamilySalesInSystemCloseOut,
                           IncludeProductSalesInSystemCloseOut = source.IncludeProductSalesInSystemCloseOut,
                           IncludeUserSalesInSystemCloseOut = source.IncludeUserSalesInSystemCloseOut,
                           IncludeInvitationsByUserInSystemCloseOut = source.IncludeInvitationsByUserInSystemCloseOut,
                           WarnOnLowStock = source.WarnOnLowStock,
                           SelectedDeliveryNoteSerie = serieMapper.Map(source.DeliveryNoteSerie),
                           SelectedSalesOrderSerie = serieMapper.Map(source.SalesOrderSerie),
                           SelectedInvoiceSerie = serieMapper.Map(source.StandardInvoiceSerie),
                           SelectedTicketSerie = serieMapper.Map(source.BasicInvoiceSerie),
                           SelectedInvoiceRefundSerie = serieMapper.Map(source.StandardRefundSerie),
                           SelectedTicketRefundSerie = serieMapper.Map(source.BasicRefundSerie),
                           EnableAutoClose = source.AutoCloseTime.HasValue,
                           AutoCloseTime = !source.AutoCloseTime.HasValue ? new DateTime(1900, 1, 1, 0, 0, 0) : new DateTime(1900, 1, 1).Add(source.AutoCloseTime.Value),
                           ExistingSeries = serieRepository.FindAll().Where(x => !x.IsForTraining).Select(x => serieMapper.Map(x)).ToArray(),
                           CompactLinesOnSale = source.CompactLinesOnSale
                       };
        }
    }
}
