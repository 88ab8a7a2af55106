/*
 * Fills a series edit form with the series' fields, the next number it would issue, every document
 * type to choose from, and whether system settings currently point at it.
 */
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Common.Documents;
using System;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class SerieToSerieForEditionDTOMapper : IMapper<Serie, SerieForEditionDTO>
    {
        private readonly ISystemSettingsDAO systemSettingsDAO;

        public SerieToSerieForEditionDTOMapper(ISystemSettingsDAO systemSettingsDao)
        {
            this.systemSettingsDAO = systemSettingsDao;
        }

        public SerieForEditionDTO Map(Serie source)
        {
            // NewNextNumber is LastNumber plus one, so a series whose last number is 41 shows 42.
            // ExistingDocumentTypes lists every value of the DocumentType enum.
            return new SerieForEditionDTO
                       {
                           Id = source.Id,
                           DocumentType = source.DocumentType,
                           Name = source.Name,
                           NewNextNumber = source.LastNumber+1,
                           ExistingDocumentTypes = (DocumentType[]) Enum.GetValues(typeof (DocumentType)),
                           IsInUse = SerieInUse(source)
                       };
        }

        /// <summary>
        /// Reads system settings on each call and passes the six regular and six training series to
        /// IsIn; its answer becomes IsInUse.
        /// </summary>
        private bool SerieInUse(Serie source)
        {
            var settings = systemSettingsDAO.Get();
            return source.IsIn(settings.BasicInvoiceSerie, 
                settings.DeliveryNoteSerie, 
                settings.StandardInvoiceSerie, 
                settings.StandardRefundSerie, 
                settings.BasicRefundSerie,
                settings.SalesOrderSerie,
                settings.TrainingBasicInvoiceSerie,
                settings.TrainingDeliveryNoteSerie,
                settings.TrainingStandardInvoiceSerie,
                settings.TrainingStandardRefundSerie,
                settings.TrainingBasicRefundSerie,
                settings.TrainingSalesOrderSerie);
        }
    }
}
