/*
 * Declares a master-data exporter that reports whether it handles a type name and yields XML
 * elements.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace CALVILIO.POS.Server.IntegrationServices {
	public interface IXmlElementMasterDataExporter {
		bool CanExport(string type);
		IEnumerable<XElement> Export();
	}
}
