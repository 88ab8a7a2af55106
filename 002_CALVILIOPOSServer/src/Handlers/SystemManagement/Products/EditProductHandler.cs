/*
 * Loads a product by the requested Id and returns it mapped to the same edit DTO used by the
 * create and duplicate handlers. No unit-of-work transaction is opened and nothing is changed.
 * What happens when the Id matches no product depends on the repository and the mapper.
 */
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Products
{
    public class EditProductHandler : AbstractMessageHandler<EditProductRequest>
    {
        private readonly IProductRepository repository;
        private readonly IMapper<Product, Bus.SystemManagement.DTOs.ProductForEditionDTO> mapper;

        public EditProductHandler(IProductRepository repository, IMapper<Product, Bus.SystemManagement.DTOs.ProductForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override Bus.Common.Messages.AbstractMessage Handle(EditProductRequest message)
        {
            var entity = this.repository.FindById(message.Id);
            return new EditProductResponse { Data = this.mapper.Map(entity) };
        }
    }
}
