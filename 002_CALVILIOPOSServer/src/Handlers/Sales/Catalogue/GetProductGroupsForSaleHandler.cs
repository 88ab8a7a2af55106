/*
 * Returns the product groups a POS may sell, as DTOs. The provider supplies groups already sorted
 * for message.PosId, and each is mapped to a ProductGroupForSaleDTO. The array is built and the
 * transaction committed before returning.
 */
using System.Linq;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Catalogue
{
    public class GetProductGroupsForSaleHandler : AbstractMessageHandler<Bus.Sales.Catalogue.Messages.GetProductGroupsForSaleRequest>
    {
        private readonly Mappers.IMapper<Domain.Catalogue.IProductGroup, Bus.Sales.Catalogue.DTOs.ProductGroupForSaleDTO> mapper;
        private readonly ISaleableProductGroupProvider productGroupProvider;

        public GetProductGroupsForSaleHandler(Mappers.IMapper<Domain.Catalogue.IProductGroup, Bus.Sales.Catalogue.DTOs.ProductGroupForSaleDTO> mapper, ISaleableProductGroupProvider productGroupProvider)
        {
            this.mapper = mapper;
            this.productGroupProvider = productGroupProvider;
        }

        public override Bus.Common.Messages.AbstractMessage Handle(Bus.Sales.Catalogue.Messages.GetProductGroupsForSaleRequest message)
        {
            using (var tx = Stack.Persistence.UnitOfWork.Current.BeginTransaction())
            {
                var productGroups = productGroupProvider.GetSortedGroupsByPos(message.PosId, true);
                // Select is lazy; ToArray in the next statement runs the mapping while the
                // transaction is still open and keeps the provider's order.
                var productGroupsDTO = productGroups.Select(p => mapper.Map(p));
                var response = new Bus.Sales.Catalogue.Messages.GetProductGroupsForSaleResponse { ProductGroups = productGroupsDTO.ToArray() };

                tx.Commit();
                return response;
            }
        }
    }
}
