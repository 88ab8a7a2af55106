/*
 * Imports numbering series from XML and binds each one to its document type in SystemSettings.
 * GetItem takes the document type from the element's own tag name and reads Name and an optional
 * LastNumber. SaveItem finds or creates the Serie by name, may raise its last number, and refuses
 * a type change for a series whose numbers are in use. It then assigns the series to the matching
 * SystemSettings property through reflection. AfterSaveItems checks that all six settings series
 * still carry their expected types.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;

using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Extensions;
using CALVILIO.POS.Infrastructure.Log;

using log4net;
using System.Xml.Linq;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Common.Localization;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Infrastructure.System.Impl;
using CALVILIO.Stack.Persistence;
using CALVILIO.Common;

#endregion

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlSerieImporter : XmlElementImporter<XmlSerieImporter.XSerie>
    {
        /// <summary>
        /// One series element; DocumentType comes from the tag name, not from a child value.
        /// </summary>
        public class XSerie
        {
            public string Name { get; set; }
            public XOptional<int> LastNumber { get; set; }
            public DocumentType DocumentType { get; set; }
        }

        /// <summary>
        /// Kept alongside the base class's copy so that ValidateNewSettings can log failures.
        /// </summary>
        private readonly ILog logger;
        private readonly ISerieRepository repository;

        public XmlSerieImporter(IXsdValidator validator, ILog logger, ISerieRepository repository) : base(validator, logger) 
        {
            this.logger = logger;
            this.repository = repository;
        }
        
        protected override string ElementName
        {
            get { return "Series"; }
        }

        protected override XSerie GetItem(XElement element)
        {
            
            return new XSerie
            {
                Name = element.Required<string>("Name"),
                LastNumber = element.Optional<int>("LastNumber"),
                DocumentType = (DocumentType)Enum.Parse(
                    typeof(DocumentType), 
                    element.Name.ToString(), 
                    true)
            };
        }

        protected override void SaveItem(XSerie xInvoice, GlobalData global)
        {
            // SingleOrDefault gives null when no series has this name and throws when several do.
            var serie = UnitOfWork.CurrentSession.QueryOver<Serie>()
                .Where(x => x.Name == xInvoice.Name)
                .SingleOrDefault();

            if (serie == null)
            {
                serie = new Serie(xInvoice.DocumentType, xInvoice.Name);
                UnitOfWork.CurrentSession.Save(serie);
            }

            // The highest number the repository reports for this series name guards both updates
            // below.
            var maxExistingNumber = repository.GetMaxExistingNumber(xInvoice.Name);

            // LastNumber only moves when it is given and is not below the numbers already used:
            // with 120 in use, 150 is accepted and 100 is silently ignored.
            if (xInvoice.LastNumber.IsPresent && maxExistingNumber <= xInvoice.LastNumber.Value)
            {
                serie.LastNumber = xInvoice.LastNumber.Value;
            }

            // A type change is allowed only while no numbers exist; with maxExistingNumber 0, the
            // incoming type simply replaces the old one.
            if (maxExistingNumber > 0 && serie.DocumentType != xInvoice.DocumentType)
            {
                throw new ArgumentException(
                    Localize.Text(Res.Msg.MSG_CANNOT_CHANGE_SERIE_TYPE_WHILE_IMPORTING,
                        xInvoice.Name,
                        xInvoice.DocumentType.GetDescription(),
                        maxExistingNumber,
                        serie.DocumentType.GetDescription()));
            }
            
            serie.DocumentType = xInvoice.DocumentType;
            // The property name is built from the type, so DeliveryNote sets DeliveryNoteSerie; a
            // type with no such property makes GetProperty return null and SetValue throw
            // NullReferenceException.
            global.SystemSettings.GetType().GetProperty(serie.DocumentType + "Serie").SetValue(global.SystemSettings, serie, null);

            // Settings are updated and flushed for each item, so every assignment is written
            // before the next item is handled.
            UnitOfWork.CurrentSession.Update(global.SystemSettings);
            UnitOfWork.CurrentSession.Flush();
        }        

        protected override XmlImportResult AfterSaveItems(IEnumerable<XSerie> items, GlobalData global)
        {
            return ValidateNewSettings(global.SystemSettings);
        }

        protected override Func<XSerie, object> SortExpression
        {
            // Orders items by the underlying value of DocumentType.
            get { return x => x.DocumentType; }
        }

        protected override string FormatErrorMessage(XSerie item)
        {
            return Localize.Text(Res.Msg.MSG_ERROR_WHILE_IMPORTING_SERIE, item.DocumentType.GetDescription(), item.Name);
        }
        
        /// <summary>
        /// The six checks stop at the first mismatch, which is logged and returned as a failure
        /// result carrying the localized reason and the exception.
        /// </summary>
        private XmlImportResult ValidateNewSettings(SystemSettings systemSettings)
        {
            try
            {
                AssertSerieType(systemSettings.BasicInvoiceSerie, DocumentType.BasicInvoice);
                AssertSerieType(systemSettings.StandardInvoiceSerie, DocumentType.StandardInvoice);
                AssertSerieType(systemSettings.BasicRefundSerie, DocumentType.BasicRefund);
                AssertSerieType(systemSettings.StandardRefundSerie, DocumentType.StandardRefund);
                AssertSerieType(systemSettings.DeliveryNoteSerie, DocumentType.DeliveryNote);
                AssertSerieType(systemSettings.SalesOrderSerie, DocumentType.SalesOrder);
            }
            catch (Exception ex)
            {
                var errorMessage = Localize.Text(Res.Msg.MSG_CANNOT_IMPORT_SERIES_BECAUSE_STATE_WOULD_BE_INVALID, ex.Message);
                logger.Error(errorMessage, ex);

                return XmlImportResult.Failure(errorMessage, ex);
            }

            return XmlImportResult.Valid();
        }

        /// <summary>
        /// Catches a series moved to another slot. For example, an unused series held in
        /// StandardInvoiceSerie and re-imported as BasicInvoice is placed in BasicInvoiceSerie, but
        /// StandardInvoiceSerie still points at it, so this check throws for StandardInvoice.
        /// </summary>
        private static void AssertSerieType(Serie serie, DocumentType expectedType)
        {
            if (serie.DocumentType != expectedType)
            {
                throw new ArgumentException(Localize.Text(Res.Msg.MSG_TYPE_OF_SERIE_HAS_BEEN_CHANGED, serie.Name, expectedType.GetDescription(), serie.DocumentType.GetDescription())); 
            }
        }
    }
}
