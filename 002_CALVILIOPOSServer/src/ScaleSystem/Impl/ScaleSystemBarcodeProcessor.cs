/*
 * Resolves a scanned barcode text into products with quantities and prices for a sale. A parsed
 * Barcode is either a single product carrying its PLU and weight or units, or a ticket whose lines
 * were imported earlier into the scale sale item repository. Both paths build their results
 * through GetProduct, which looks up the PLU in the given price list. If at least one product
 * results, a "ScaleSystem" license is requested for the barcode's scale, and a refusal throws
 * DomainException.
 */
using System.Linq;
using CALVILIO.Common.DBC;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Licensing;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.ScaleSystem;
using CALVILIO.POS.Infrastructure.Licensing;
using CALVILIO.POS.Server.Services;
using CALVILIO.Common.Extensions;

namespace CALVILIO.POS.Server.ScaleSystem.Impl
{
    using Res = Common.Localization.Res;

    public class ScaleSystemBarcodeProcessor : IScaleSystemBarcodeProcessor
    {
        private readonly IProductRepository repository;
        private readonly IPriceListRepository priceListRepository;
        private readonly ILicenseManager licenseManager;
        private readonly IScaleSaleItemRepository scaleSaleItemRepository;

        public ScaleSystemBarcodeProcessor(IProductRepository repository, IPriceListRepository priceListRepository, ILicenseManager licenseManager, IScaleSaleItemRepository scaleSaleItemRepository)
        {
            this.repository = repository;
            this.licenseManager = licenseManager;
            this.scaleSaleItemRepository = scaleSaleItemRepository;
            this.priceListRepository = priceListRepository;
        }

        public QuantifiedPricedProduct[] Process(string barcodeText, int priceListId)
        {
            Barcode barcode = Barcode.Parse(barcodeText);
            // Text that Barcode.Parse cannot read yields an empty array, and no license is
            // requested.
            if (barcode == null) 
                return new QuantifiedPricedProduct[0];

            QuantifiedPricedProduct[] products = barcode.IsTicket ? ProcessTicketBarcode(barcode, priceListId) : ProcessSingleProductBarcode(barcode, priceListId);
            // The license is requested only when something was found, with the scale identifier as
            // machine id. An empty result never consumes a license.
            if (products.Length>0)
                GrantLicense(barcode.Scale);
            return products;
        }

        private QuantifiedPricedProduct[] ProcessSingleProductBarcode(Barcode barcode, int priceListId)
        {
            Check.Require(!barcode.IsTicket, "Esto es para procesar códigos de barras de productos");

            QuantifiedPricedProduct product = GetProduct(barcode, priceListId);
            if (product == null)
                return new QuantifiedPricedProduct[0];
            return new [] { product };
        }

        public QuantifiedPricedProduct[] ProcessTicketBarcode(Barcode barcode, int priceListId)
        {
            Check.Require(barcode.IsTicket, "Esto es para procesar códigos de barras de tickets");

            var items = scaleSaleItemRepository.GetByScaleAndTicket(barcode.Scale, barcode.Ticket).ToArray();
            // A ticket can be consumed only once. If any of its items is already read, the whole
            // ticket is refused. A ticket with no stored items returns an empty array without
            // error.
            if (items.Any(x => x.HasBeenRead))
                throw new DomainException(Localize.Text(Res.Msg.MSG_SCALE_TICKET_ALREADY_READ,
                    barcode.Scale, barcode.Ticket));

            // Every item is marked read before products are resolved. Items whose PLU no longer
            // matches a product are therefore consumed as well and dropped by the null filter.
            items.Each(x => x.MarkAsRead());
            return items.Select(x => GetProduct(x, priceListId)).Where(x => x != null).ToArray();
        }

        private void GrantLicense(string machineId)
        {
            LicenseType licenseRequired = licenseManager.RequestLicense("ScaleSystem", machineId);
            if (licenseRequired == LicenseType.None)
                throw new DomainException(Localize.Text(Res.Msg.MSG_THERE_ARENT_LICENSES_AVAILABLE_FOR_MODULE, "ScaleSystem"));
        }

        /// <summary>
        /// Returns null when no product with this PLU exists for the price list. Weighed products
        /// take the weight from the lookup info, and others take the unit count.
        /// </summary>
        internal QuantifiedPricedProduct GetProduct(IProductLookUpInfo lookUpInfo, int priceListId)
        {
            PricedProduct product = repository.FindByPriceLookUpCode(lookUpInfo.PLU, priceListId);
            if (product == null)
                return null;

            decimal? price = GetPrice(priceListId, lookUpInfo, product.Id);
            decimal quantity = product.IsSoldByWeight ? lookUpInfo.GetWeight() : lookUpInfo.GetUnits();

            // Copies the found product's fields but uses the price computed by GetPrice and a new,
            // empty ProductAttributes.
            var pricedProduct = new PricedProduct(product.Id, product.Name, product.FamilyName, product.Barcode, product.Style, product.Vat, price, product.PriceListId, product.Saleable, false, product.HasSerialNumberControl, false, product.HasLotControlOnSale, new ProductAttributes(), product.PrintMode);
            return new QuantifiedPricedProduct(pricedProduct, quantity);
        }

        /// <summary>
        /// The price-list price, or null when the list lacks the product, is handed to the lookup
        /// info. GetUnitPrice then decides the final unit price.
        /// </summary>
        private decimal? GetPrice(int priceListId, IProductLookUpInfo lookUpInfo, int productId)
        {
            PriceList priceList = priceListRepository.FindById(priceListId);
            IProductLookUpInfo productLookUpInfo = lookUpInfo;
            decimal? priceFromPriceList = priceList.HasProduct(productId) ? priceList.GetPrice(productId) : (decimal?)null;
            return productLookUpInfo.GetUnitPrice(priceFromPriceList);
        }
    }
}
