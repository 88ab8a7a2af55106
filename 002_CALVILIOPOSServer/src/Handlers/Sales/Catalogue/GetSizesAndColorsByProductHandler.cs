/*
 * Returns the sizes and colors a product can be sold in. Process loads the product by id and
 * rejects it unless it exists and is sold by size and color. It then maps every value of the
 * product's size group and color group to DTOs and returns both arrays together.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Catalogue.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.Sales.Catalogue
{
    public class GetSizesAndColorsByProductHandler : AutoCommitMessageHandler<GetSizesAndColorsByProductRequest>
    {
        private readonly IProductRepository repository;
        private readonly IMapper<Domain.Catalogue.Size, SizeDTO> sizeMapper;
        private readonly IMapper<Domain.Catalogue.Color, ColorDTO> colorMapper;

        public GetSizesAndColorsByProductHandler(IProductRepository repository, IMapper<Domain.Catalogue.Size, SizeDTO> sizeMapper, IMapper<Domain.Catalogue.Color, ColorDTO> colorMapper)
        {
            this.repository = repository;
            this.colorMapper = colorMapper;
            this.sizeMapper = sizeMapper;
        }

        protected override AbstractMessage Process(GetSizesAndColorsByProductRequest request)
        {
            var product = this.repository.FindById(request.ProductId);
            // A missing product and a product not sold by size and color throw the same localized
            // DomainException. SizeGroup and ColorGroup are therefore only read for products that
            // pass this check.
            if ((product == null) || (!product.IsSoldBySizeAndColor))
            {
                throw new DomainException(Localize.Text(Res.Msg.MSG_CANNOT_GET_SIZES_AND_COLORS_FOR_A_PRODUCT_THAT_IS_NOT_SOLD_BY_SIZE_AND_COLOR));
            }
            
            // Both arrays keep the order in which GetValues yields the values.
            return new GetSizesAndColorsByProductResponse
                      {
                          SizesAndColors =
                              new SizesAndColorsDTO
                                  {
                                      Sizes = product.SizeGroup.GetValues().Select(x => this.sizeMapper.Map(x)).ToArray(),
                                      Colors = product.ColorGroup.GetValues().Select(x => this.colorMapper.Map(x)).ToArray()
                                  }
                      };
        }
    }
}
