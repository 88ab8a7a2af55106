/*
 * Builds a copy of an existing category for the client to edit and writes nothing. The category is
 * loaded and mapped to an edit DTO. Its id is then reset, and its name and style text are
 * relabelled with the localized copy message.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;
using Res = CALVILIO.POS.Common.Localization.Res.Msg;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Categories
{
    public class DuplicateCategoryHandler : AbstractMessageHandler<DuplicateCategoryRequest>
    {
        private readonly ICategoryRepository categoryRepository;
        private readonly IMapper<Category, CategoryForEditionDTO> categoryMapper;

        public DuplicateCategoryHandler(
            ICategoryRepository categoryRepository,
            IMapper<Category, CategoryForEditionDTO> categoryMapper)
        {
            this.categoryRepository = categoryRepository;
            this.categoryMapper = categoryMapper;
        }

        public override AbstractMessage Handle(DuplicateCategoryRequest message)
        {
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                var category = categoryRepository.FindById(message.Id);
                var dto = categoryMapper.Map(category);

                // Id 0 is the value SaveCategoryHandler treats as a new category, so saving this
                // DTO creates a separate record instead of overwriting the source.
                dto.Id = 0;
                dto.Name = Localize.Text(Res.MSG_COPY_OF, dto.Name);
                // Both the name and the style text get the copy message, so the copy differs from
                // the source in both places.
                dto.Style.Text = Localize.Text(Res.MSG_COPY_OF, dto.Style.Text);

                // Abandonar la duplicación.
                tx.Rollback();

                // After the rollback, the copy exists only in the returned DTO.
                return new DuplicateCategoryResponse { Data = dto };
            }
        }
    }
}
