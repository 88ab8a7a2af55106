/*
 * Builds a ProductBarcodeDTO from a domain ProductBarcode, the opposite direction to
 * ProductBarcodeDTOToProductBarcodeMapper. The value is copied, and color and size are each
 * converted by an injected domain-to-DTO mapper.
 */
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class ProductBarcodeToProductBarcodeDTOMapper : IMapper<ProductBarcode, ProductBarcodeDTO>
    {
        private readonly IMapper<Color, ColorDTO> colorMapper;

        private readonly IMapper<Size, SizeDTO> sizeMapper;

        public ProductBarcodeToProductBarcodeDTOMapper(IMapper<Color, ColorDTO> colorMapper, IMapper<Size, SizeDTO> sizeMapper)
        {
            this.colorMapper = colorMapper;
            this.sizeMapper = sizeMapper;
        }

        public ProductBarcodeDTO Map(ProductBarcode source)
        {
            // Each call creates a new DTO. Its Color and Size are whatever the injected mappers
            // return for the domain objects.
            return new ProductBarcodeDTO() { Value = source.Value, Color = colorMapper.Map(source.Color), Size = sizeMapper.Map(source.Size) };
        }
    }
}
