/*
 * Declares an importer that either imports or only validates a sequence of XML elements, returning
 * an XmlImportResult.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace CALVILIO.POS.Server.IntegrationServices {
	public interface IXmlElementImporter {
		XmlImportResult ImportFrom(IEnumerable<XElement> elements);
		XmlImportResult ValidateFrom(IEnumerable<XElement> elements);
	}
}
