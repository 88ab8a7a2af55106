/*
 * Loads one category by id and returns it as an edit DTO, inside a transaction that only reads.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Categories
{
    public class EditCategoryHandler : AbstractMessageHandler<EditCategoryRequest>
    {
        private readonly ICategoryRepository repository;
        private readonly IMapper<Category, CategoryForEditionDTO> mapper;

        public EditCategoryHandler(ICategoryRepository repository, IMapper<Category, CategoryForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(EditCategoryRequest message)
        {
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                var category = repository.FindById(message.Id);
                // Mapping runs before the commit, so everything the mapper reads from the category
                // is read while the transaction is still open.
                var dto = mapper.Map(category);

                tx.Commit();
                return new EditCategoryResponse { Data = dto };
            }
        }
    }
}
