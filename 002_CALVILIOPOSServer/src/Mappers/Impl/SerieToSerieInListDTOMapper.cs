/*
 * Produces the list-row view of a series: its id, name and type, the next number it would issue,
 * and whether it is one of the series set in system settings.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;
using System.Collections.Generic;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class SerieToSerieInListDTOMapper : IMapper<Serie, SerieInListDTO>
    {
        private readonly ISystemSettingsDAO systemSettingsDAO;

        public SerieToSerieInListDTOMapper(ISystemSettingsDAO systemSettingsDao)
        {
            this.systemSettingsDAO = systemSettingsDao;
        }

        public SerieInListDTO Map(Serie source)
        {
            // NextNumber is LastNumber plus one, so a last number of 99 gives 100.
            return new SerieInListDTO
                       {
                           Id = source.Id,
                           NextNumber = source.LastNumber+1,
                           DocumentType = source.DocumentType,
                           Name = source.Name,
                           IsInUse = SerieInUse(source)
                       };
        }

        /// <summary>
        /// Collects the twelve series named in system settings, six regular and six training, into
        /// a list and checks whether the given series is among them. Contains compares through
        /// Serie's Equals via the default comparer, so the answer follows whatever equality Serie
        /// defines. Settings are fetched on every call, so mapping a list of series reads them once
        /// per row.
        /// </summary>
        private bool SerieInUse(Serie source)
        {
            var settings = systemSettingsDAO.Get();
            var series = new List<Serie>
                             {
                                                  settings.BasicInvoiceSerie, 
                                                  settings.DeliveryNoteSerie, 
                                                  settings.StandardInvoiceSerie, 
                                                  settings.BasicRefundSerie, 
                                                  settings.StandardRefundSerie,
                                                  settings.SalesOrderSerie,
                                                  settings.TrainingBasicInvoiceSerie, 
                                                  settings.TrainingDeliveryNoteSerie, 
                                                  settings.TrainingStandardInvoiceSerie, 
                                                  settings.TrainingBasicRefundSerie,
                                                  settings.TrainingStandardRefundSerie,
                                                  settings.TrainingSalesOrderSerie} ;

            return series.Contains(source);
        }
    }
}
