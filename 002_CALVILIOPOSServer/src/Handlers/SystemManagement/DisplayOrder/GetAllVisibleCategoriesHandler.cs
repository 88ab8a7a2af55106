/*
 * Returns the catalogue categories whose ShowInPos flag is set, each converted by the injected
 * category mapper into a list DTO for the response.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.DisplayOrder
{
    public class GetAllVisibleCategoriesHandler : AutoCommitMessageHandler<GetAllVisibleCategoriesRequest>
    {
        private readonly ICategoryRepository categoryRepository;
        /// <summary>
        /// The mapper decides what each list entry contains; this handler only filters and
        /// collects.
        /// </summary>
        private readonly IMapper<Category, CategoryInListDTO> mapper;

        public GetAllVisibleCategoriesHandler(ICategoryRepository categoryRepository, IMapper<Category, CategoryInListDTO> mapper)
        {
            this.categoryRepository = categoryRepository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetAllVisibleCategoriesRequest request)
        {
            // Categories with ShowInPos false are dropped before mapping. ToArray then runs the
            // mapper once per remaining category, so the response holds a finished array, which is
            // empty when no category is visible.
            var categories = categoryRepository.FindAll()
                .Where(x => x.ShowInPos).Select(x => mapper.Map(x))
                .ToArray();

            return new GetAllVisibleCategoriesResponse{Categories = categories};
        }
    }
}
