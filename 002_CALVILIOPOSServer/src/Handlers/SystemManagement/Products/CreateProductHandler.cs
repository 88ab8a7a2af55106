/*
 * Answers a create-product request with an edit DTO mapped from a fresh, unsaved Product, so the
 * client starts from the entity's default values. The mapping runs inside a unit-of-work
 * transaction that is then committed, and nothing is saved through a repository.
 */
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Products
{
    public class CreateProductHandler : AbstractMessageHandler<CreateProductRequest>
    {
        private readonly IMapper<Product, Bus.SystemManagement.DTOs.ProductForEditionDTO> mapper;

        public CreateProductHandler(IMapper<Product, Bus.SystemManagement.DTOs.ProductForEditionDTO> mapper)
        {
            this.mapper = mapper;
        }

        public override Bus.Common.Messages.AbstractMessage Handle(CreateProductRequest message)
        {
            using (var scope = UnitOfWork.Current.BeginTransaction())
            {
                var data = this.mapper.Map(new Product());
                scope.Commit();
                return new CreateProductResponse { Data = data };
            }
        }
    }
}
