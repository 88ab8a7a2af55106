/*
 * Builds an edit DTO for a copy of an existing product. The stored product is loaded by Id and
 * mapped, then only the DTO is changed, so the client receives an unsaved copy to edit. The
 * transaction is rolled back rather than committed, and the response carries the changed DTO.
 */
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Products
{
    public class DuplicateProductHandler : AbstractMessageHandler<DuplicateProductRequest>
    {
        private readonly IProductRepository repository;
        private readonly IMapper<Product, Bus.SystemManagement.DTOs.ProductForEditionDTO> mapper;

        public DuplicateProductHandler(IProductRepository repository, IMapper<Product, Bus.SystemManagement.DTOs.ProductForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override Bus.Common.Messages.AbstractMessage Handle(DuplicateProductRequest message)
        {
            using (var scope = UnitOfWork.Current.BeginTransaction())
            {
                var entity = this.repository.FindById(message.Id);
                var data = this.mapper.Map(entity);

                // Fix data
                data.Id = 0;
                // With the Id already set to 0, a later save creates a new product instead of
                // overwriting the source, because SaveProductHandler treats Id 0 as new. Name and
                // style text are wrapped in the localized copy-of message.
                data.Name = Localize.Text(Res.Msg.MSG_COPY_OF, data.Name);
                data.Style.Text = Localize.Text(Res.Msg.MSG_COPY_OF, data.Style.Text);
                // Both barcode lists are emptied, so the copy starts with no barcodes of its own.
                data.RegularBarcodes = new string[0];
                data.SizingAndColorBarcodes = new Bus.SystemManagement.DTOs.ProductBarcodeDTO[0];
                // The recipe's ParentId is cleared whenever it is set.
                if (data.Recipe.ParentId != 0)
                {
                    data.Recipe.ParentId = 0;
                }

                // Only the DTO was changed, so rolling back leaves stored data as it was.
                scope.Rollback();

                return new DuplicateProductResponse { Data = data };
            }
        }
    }
}
