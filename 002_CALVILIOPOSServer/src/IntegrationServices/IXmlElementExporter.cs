/*
 * Declares an exporter that yields XML elements for a given business day.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace CALVILIO.POS.Server.IntegrationServices {
	public interface IXmlElementExporter {
		IEnumerable<XElement> Export(System.DateTime businessDay);
	}
}
