/*
 * Applies an edited settings DTO onto the settings object loaded from the DAO and records an audit
 * event for the change. GetSettings copies the close-out flags, the low-stock warning and line
 * compaction across. It resolves each selected document series by Id through the series repository
 * and turns the auto-close option into an optional time of day. Process then registers the audit
 * entry, with details taken from the updated settings object, and returns an empty response.
 */
using System;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Services;
using CALVILIO.Common.DBC;
using CALVILIO.POS.Common.Localization.Res;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.SystemSettings
{
    public class SaveSystemSettingsHandler : Common.AutoCommitMessageHandler<SaveSystemSettingsRequest>
    {
        private readonly ISystemSettingsDAO dao;
        private readonly IAuditEventDAO auditory;
        private readonly ISerieRepository serieRepository;

        public SaveSystemSettingsHandler(ISystemSettingsDAO dao, IAuditEventDAO auditory, ISerieRepository serieRepository )
        {
            this.dao = dao;
            this.serieRepository = serieRepository;
            this.auditory = auditory;
        }

        /// <summary>
        /// GetSettings runs before the audit call, so the audit details describe the values after
        /// the edit rather than before it.
        /// </summary>
        protected override AbstractMessage Process( SaveSystemSettingsRequest request )
        {
            var settings = GetSettings( request.Data );

            auditory.Register( Audit.Event( Bus.Security.DTOs.AuditEventType.SystemSettingsSaved, request )
                .Text( Msg.MSG_SYSTEM_SETTINGS_UPDATED )
                .Details( Audit.Details( settings ) ) );

            return new SaveSystemSettingsResponse();
        }

        /// <summary>
        /// Changes the instance returned by dao.Get() in place instead of building a new one, so
        /// fields the DTO does not carry keep their stored values.
        /// </summary>
        private Domain.SystemSettings GetSettings( Bus.SystemManagement.DTOs.SystemSettingsDTO data )
        {
            var settings = dao.Get();

            settings.IncludeFamilySalesInSystemCloseOut = data.IncludeFamilySalesInSystemCloseOut;
            settings.IncludeProductSalesInSystemCloseOut = data.IncludeProductSalesInSystemCloseOut;
            settings.IncludeUserSalesInSystemCloseOut = data.IncludeUserSalesInSystemCloseOut;
            settings.IncludeInvitationsByUserInSystemCloseOut = data.IncludeInvitationsByUserInSystemCloseOut;
            settings.WarnOnLowStock = data.WarnOnLowStock;

            // Each series reference is replaced by the entity found for the selected DTO's Id, so
            // the settings point at repository objects rather than at DTO copies.
            settings.BasicInvoiceSerie = serieRepository.FindById( data.SelectedTicketSerie.Id );
            settings.DeliveryNoteSerie = serieRepository.FindById( data.SelectedDeliveryNoteSerie.Id );
            settings.SalesOrderSerie = serieRepository.FindById( data.SelectedSalesOrderSerie.Id );
            settings.StandardInvoiceSerie = serieRepository.FindById( data.SelectedInvoiceSerie.Id ); 
            settings.BasicRefundSerie = serieRepository.FindById( data.SelectedTicketRefundSerie.Id );
            settings.StandardRefundSerie = serieRepository.FindById( data.SelectedInvoiceRefundSerie.Id );

            // When auto-close is enabled, only the clock part of the DateTime is kept, so 23:30 on
            // any day becomes a TimeSpan of 23:30; when disabled, the value is set to null.
            settings.AutoCloseTime = data.EnableAutoClose ? data.AutoCloseTime.TimeOfDay : new TimeSpan?();
            settings.CompactLinesOnSale = data.CompactLinesOnSale;

            return settings;
        }
    }
}
