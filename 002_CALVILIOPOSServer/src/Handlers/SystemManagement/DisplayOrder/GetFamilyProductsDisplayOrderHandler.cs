/*
 * Builds the display-ordered list for one family, mixing its saleable products and its child
 * families in one sorted sequence. Both kinds are cast to IWithIdentity so the display order
 * service can sort them together by the family's id. Each sorted item is then mapped back to a
 * SortableProductDTO with the mapper for its concrete type. No transaction is opened here; Process
 * is an override of the AutoCommitMessageHandler base.
 */
using System.Linq;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;
using CALVILIO.Common;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.DisplayOrder
{
    public class GetFamilyProductsDisplayOrderHandler : AutoCommitMessageHandler<GetFamilyProductsDisplayOrderRequest>
    {
        private readonly IDisplayOrderService displayOrderService;
        private readonly IMapper<Product, SortableProductDTO> productMapper;
        private readonly IFamilyRepository familyRepository;
        private readonly IMapper<Family, SortableProductDTO> familyMapper;
        private readonly IProductRepository productRepository;

        public GetFamilyProductsDisplayOrderHandler(IDisplayOrderService displayOrderService,
                                                    IMapper<Product, SortableProductDTO> productMapper,
                                                    IFamilyRepository familyRepository,
                                                    IProductRepository productRepository,
                                                    IMapper<Family, SortableProductDTO> familyMapper)
        {
            this.displayOrderService = displayOrderService;
            this.familyMapper = familyMapper;
            this.productRepository = productRepository;
            this.familyRepository = familyRepository;
            this.productMapper = productMapper;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(GetFamilyProductsDisplayOrderRequest request)
        {
            var family = familyRepository.FindById(request.FamilyId);

            // Children are looked up by the requested id directly, while products below are looked
            // up through the loaded family entity.
            var children = familyRepository.FindChildren(request.FamilyId).Cast<IWithIdentity>();

            // Only products with Saleable set are offered for ordering; child families are not
            // filtered.
            var products = productRepository.FindByFamily(family).Where(x => x.Saleable).Cast<IWithIdentity>();

            // Products come first in the concatenated input, but the final order is whatever
            // SortFamilyProducts returns.
            var sorted = displayOrderService.SortFamilyProducts(family.Id, products.Concat(children));

            // Any item that is not a Product is cast to Family, so the sorted sequence may hold
            // only these two types; any other IWithIdentity would throw InvalidCastException when
            // ToArray runs. The cast to SortableProductDTO gives both branches of the conditional
            // a common type.
            var dtos = sorted.Select(p => p is Product ? (SortableProductDTO) productMapper.Map((Product) p) : familyMapper.Map((Family) p));

            return new GetFamilyProductsDisplayOrderResponse
                       {
                           Products = dtos.ToArray()
                       };
        }
    }
}
