/*
 * Declares the XML integration entry points: importing or only validating XML text into an
 * XmlImportResult, exporting a business day or selected master-data types to a string, and writing
 * single invoices, close-outs, cash transactions, delivery notes or sales orders to files.
 */
using System;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Ordering;

namespace CALVILIO.POS.Server.IntegrationServices {
	public interface IXmlIntegrationService {
		XmlImportResult Import(string xmlContent);
		XmlImportResult Validate(string xmlContent);
		string ExportAllToString(DateTime businessDay);
		string ExportMasterDataToString(string[] types);
		void ExportToFile(Invoice invoice);
		void ExportToFile(PosCloseOut closeOut);
		void ExportToFile(SystemCloseOut closeOut);
		void ExportToFile(CashTransaction transaction);
		void ExportToFile(DeliveryNote deliveryNote);
		void ExportToFile(SalesOrder salesOrder);
	}
}
