/*
 * Resolves the XML importers and exporters of the integration services from a Castle Windsor
 * kernel. Each Create method asks the kernel for a fixed list of concrete types and returns them
 * as an array in that order. The kernel must therefore have every listed type registered, or
 * Resolve throws. Importers and master-data exporters are kept separate from the other exporters.
 */
using Castle.MicroKernel;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class IntegrationServicesComponentFactory : IIntegrationServicesComponentFactory
    {
        private readonly IKernel kernel;

        public IntegrationServicesComponentFactory(IKernel kernel)
        {
            this.kernel = kernel;
        }

        /// <summary>
        /// The array order is the order callers receive. Reference data such as users, series,
        /// payment methods and VAT comes first, products and offers sit in the middle, and sales
        /// orders, delivery notes and invoices come last.
        /// </summary>
        public IXmlElementImporter[] CreateImporters()
        {
            return new IXmlElementImporter[] 
            {
                kernel.Resolve<XmlUserImporter>(),
                kernel.Resolve<XmlSerieImporter>(),
                kernel.Resolve<XmlPaymentMethodImporter>(),
                kernel.Resolve<XmlVatImporter>(),
                kernel.Resolve<XmlPriceListImporter>(),
                kernel.Resolve<XmlFamilyImporter>(),
                kernel.Resolve<XmlSizeGroupImporter>(),
                kernel.Resolve<XmlColorGroupImporter>(),
                kernel.Resolve<XmlProductImporter>(),
                kernel.Resolve<XmlOfferImporter>(),
                kernel.Resolve<XmlCustomerImporter>(),
                kernel.Resolve<XmlSalesOrderImporter>(),
                kernel.Resolve<XmlDeliveryNoteImporter>(),
                kernel.Resolve<XmlInvoiceImporter>(),
            };
        }

        /// <summary>
        /// Master-data exporters cover the same reference entities as the importers but in a
        /// different order, with offers and customers placed before families and products.
        /// </summary>
        public IXmlElementMasterDataExporter[] CreateMasterExporters()
        {
            return new IXmlElementMasterDataExporter[]
            {
                kernel.Resolve<XmlUserExporter>(),
                kernel.Resolve<XmlSerieExporter>(),
                kernel.Resolve<XmlPaymentMethodExporter>(),
                kernel.Resolve<XmlVatExporter>(),
                kernel.Resolve<XmlPriceListExporter>(),
                kernel.Resolve<XmlOfferExporter>(),
                kernel.Resolve<XmlCustomerExporter>(),
                kernel.Resolve<XmlFamilyExporter>(),
                kernel.Resolve<XmlSizeGroupExporter>(),
                kernel.Resolve<XmlColorGroupExporter>(),
                kernel.Resolve<XmlProductExporter>(),
            };
        }

        /// <summary>
        /// These exporters cover transactional data: cash transactions, delivery notes, sales
        /// orders, invoices, and POS and system close-outs.
        /// </summary>
        public IXmlElementExporter[] CreateExporters()
        {
            return new IXmlElementExporter[] 
            { 
                kernel.Resolve<XmlCashTransactionExporter>(),
                kernel.Resolve<XmlDeliveryNoteExporter>(),
                kernel.Resolve<XmlSalesOrderExporter>(),
                kernel.Resolve<XmlInvoiceExporter>(),
                kernel.Resolve<XmlPosCloseOutExporter>(),
                kernel.Resolve<XmlSystemCloseOutExporter>()
            };
        }
    }
}
