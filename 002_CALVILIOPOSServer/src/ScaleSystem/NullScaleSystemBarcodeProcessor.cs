/*
 * Returns an empty array for every barcode, with no parsing, product lookup or license request.
 */
using CALVILIO.POS.Server.Services;
namespace CALVILIO.POS.Server.ScaleSystem
{
    public class NullScaleSystemBarcodeProcessor : IScaleSystemBarcodeProcessor
    {
        public QuantifiedPricedProduct[] Process(string barcodeText, int priceListId)
        {
            return new QuantifiedPricedProduct[0];
        }
    }
}
