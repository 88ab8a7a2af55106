/*
 * Builds label print data from sample or product label DTOs, and from a purchased-product label
 * together with a price list, which yields an array.
 */
using CALVILIO.POS.Bus.Printing.DTOs;
using CALVILIO.POS.Domain.Restaurant;
namespace CALVILIO.POS.Server.Services {
	public interface ILabelPrintDataFactory {
		LabelPrintData CreateFromSampleLabel(SampleLabelDTO sampleLabel);
		LabelPrintData CreateFromProductLabel(ProductLabelDTO label);
		LabelPrintData[] CreateFromPurchasedProductLabel(PurchasedProductLabelDTO label, PriceList priceList);
	}
}
