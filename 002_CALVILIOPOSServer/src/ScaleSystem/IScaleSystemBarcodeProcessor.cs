/*
 * Declares a processor that turns barcode text and a price list id into quantified priced
 * products.
 */
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.ScaleSystem {
    public interface IScaleSystemBarcodeProcessor {
        QuantifiedPricedProduct[] Process(string barcodeText, int priceListId);
    }
}
