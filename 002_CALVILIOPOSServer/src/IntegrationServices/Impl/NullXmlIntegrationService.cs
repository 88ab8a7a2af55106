/*
 * Stands in as an XML integration service that does nothing. Import and validation return a
 * failure result, and the string exports return the localized "integration service is not enabled"
 * text instead of XML. Code holding an IXmlIntegrationService can therefore call it
 * unconditionally.
 */
using System;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Ordering;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class NullXmlIntegrationService : IXmlIntegrationService
    {
        public XmlImportResult Import(string xmlContent)
        {
            return XmlImportResult.Failure(Localize.Text(Res.Msg.MSG_INTEGRATION_SERVICE_IS_NOT_ENABLED));
        }

        public XmlImportResult Validate(string xmlContent)
        {
            return XmlImportResult.Failure(Localize.Text(Res.Msg.MSG_INTEGRATION_SERVICE_IS_NOT_ENABLED));
        }

        public string ExportAllToString(DateTime businessDay)
        {
            // The message is returned as the export content itself, not raised as an error.
            return Localize.Text(Res.Msg.MSG_INTEGRATION_SERVICE_IS_NOT_ENABLED);
        }

        public string ExportMasterDataToString(string[] types)
        {
            return Localize.Text(Res.Msg.MSG_INTEGRATION_SERVICE_IS_NOT_ENABLED);
        }

        /// <summary>
        /// Every ExportToFile overload has an empty body, so document exports produce no file and
        /// report nothing.
        /// </summary>
        public void ExportToFile(Invoice invoice)
        {
        }

        public void ExportToFile(PosCloseOut closeOut)
        {
        }

        public void ExportToFile(SystemCloseOut closeOut)
        {
        }

        public void ExportToFile(CashTransaction transaction)
        {
        }

        public void ExportToFile(DeliveryNote deliveryNote)
        {
        }

        public void ExportToFile(SalesOrder salesOrder)
        {
        }
    }
}
