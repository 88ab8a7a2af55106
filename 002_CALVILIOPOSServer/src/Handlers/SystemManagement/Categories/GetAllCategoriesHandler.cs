/*
 * Returns every category as a list DTO, mapping them inside a transaction that only reads.
 */
using System.Linq;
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
    public class GetAllCategoriesHandler : AbstractMessageHandler<GetAllCategoriesRequest>
    {
        private readonly ICategoryRepository repository;
        private readonly IMapper<Category, CategoryInListDTO> mapper;

        public GetAllCategoriesHandler(ICategoryRepository repository, IMapper<Category, CategoryInListDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(GetAllCategoriesRequest message)
        {
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                // ToArray makes the deferred Select run now, before the commit, instead of
                // whenever the sequence is first enumerated; an empty repository yields an empty
                // array, not null.
                var all = repository.FindAll().Select(category => mapper.Map(category)).ToArray();
                tx.Commit();

                return new GetAllCategoriesResponse { All = all };
            }
        }
    }
}
