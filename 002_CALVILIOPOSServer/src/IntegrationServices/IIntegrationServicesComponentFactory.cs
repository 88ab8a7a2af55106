/*
 * Declares a factory that builds the importer, master-data exporter and exporter sets used for XML
 * integration.
 */
namespace CALVILIO.POS.Server.IntegrationServices {
	public interface IIntegrationServicesComponentFactory {
		IXmlElementImporter[] CreateImporters();
		IXmlElementMasterDataExporter[] CreateMasterExporters();
		IXmlElementExporter[] CreateExporters();
	}
}
