/*
 * Converts a barcode DTO into a domain ProductBarcode. The barcode value is copied as is, and the
 * nested size and color are each converted by an injected DTO-to-domain mapper.
 */
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class ProductBarcodeDTOToProductBarcodeMapper : IMapper<ProductBarcodeDTO, ProductBarcode>
    {
        private readonly IMapper<ColorDTO, Color> colorMapper;

        private readonly IMapper<SizeDTO, Size> sizeMapper;

        public ProductBarcodeDTOToProductBarcodeMapper(IMapper<ColorDTO, Color> colorMapper, IMapper<SizeDTO, Size> sizeMapper)
        {
            this.colorMapper = colorMapper;
            this.sizeMapper = sizeMapper;
        }

        public ProductBarcode Map(ProductBarcodeDTO source)
        {
            // The constructor takes value, size and color in that order. A null Size or Color on
            // the DTO goes straight to the injected mapper, so that mapper's null handling decides
            // the outcome.
            return new ProductBarcode(source.Value, sizeMapper.Map(source.Size), colorMapper.Map(source.Color));
        }
    }
}
