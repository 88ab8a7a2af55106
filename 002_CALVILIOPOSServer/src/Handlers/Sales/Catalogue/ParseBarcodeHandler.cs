/*
 * Resolves a scanned barcode into one or more products for sale. A catalogue barcode match is
 * tried first under the request's price list. When none is found, the scale-system processor
 * decodes the barcode, and each product it yields is returned with the quantity it carried.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
using CALVILIO.POS.Bus.Sales.Catalogue.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.ScaleSystem;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Catalogue
{
    public class ParseBarcodeHandler : AutoCommitMessageHandler<ParseBarcodeRequest>
    {
        private readonly ICatalogueService catalogue;
        private readonly IScaleSystemBarcodeProcessor processor;
        private readonly IMapper<PricedProduct, ProductForSaleDTO> mapper;

        public ParseBarcodeHandler(ICatalogueService catalogue, IMapper<PricedProduct, ProductForSaleDTO> mapper, IScaleSystemBarcodeProcessor processor)
        {
            this.catalogue = catalogue;
            this.processor = processor;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(ParseBarcodeRequest request)
        {
            var pricedProduct = this.catalogue.GetSaleableProductByBarcode(request.Barcode, request.PriceListId);

            // If we don't know this as a barcode of a product, try with scale system barcodes
            if (pricedProduct != null)
            {
                // A direct catalogue match gives exactly one result, with Quantity set to null,
                // unlike the scale-system results.
                return new ParseBarcodeResponse {Result = new[] {new ParseBarcodeResultDTO {Product = this.mapper.Map(pricedProduct), Quantity = null}}};
            }

            var products = this.processor.Process(request.Barcode, request.PriceListId);
            // An empty processor result means neither lookup matched. The localized error message
            // includes the barcode that failed.
            if (products.Length == 0)
            {
                throw new DomainException(Localize.Text(Res.Msg.MSG_THERE_IS_NOT_PRODUCT_WITH_SPECIFIED_BARCODE, request.Barcode));
            }

            // Each processor entry becomes one result, in the processor's order, and is mapped
            // through the same ProductForSaleDTO mapper as a direct match.
            return new ParseBarcodeResponse {Result = products.Select(x => new ParseBarcodeResultDTO {Product = this.mapper.Map(x.Product), Quantity = x.Quantity}).ToArray()};
        }
    }
}
