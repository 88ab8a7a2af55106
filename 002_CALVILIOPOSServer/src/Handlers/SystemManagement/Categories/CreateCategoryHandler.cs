/*
 * Answers a create-category request with an edit DTO mapped from a new, empty Category, so the
 * client starts from its default values.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Categories
{
    public class CreateCategoryHandler : AbstractMessageHandler<CreateCategoryRequest>
    {
        private readonly IMapper<Category, CategoryForEditionDTO> mapper;

        public CreateCategoryHandler(IMapper<Category, CategoryForEditionDTO> mapper)
        {
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(CreateCategoryRequest message)
        {
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                // The new Category is never added to a repository, so the commit writes nothing
                // for it.
                var category = mapper.Map(new Category());
                tx.Commit();

                return new CreateCategoryResponse
                {
                    Data = category,
                };
            }
        }
    }
}
