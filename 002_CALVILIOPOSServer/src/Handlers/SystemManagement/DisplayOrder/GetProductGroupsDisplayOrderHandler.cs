/*
 * Returns the product groups of one POS group as sortable DTOs, in the order the saleable product
 * group provider gives, inside a transaction on the current unit of work that is committed before
 * returning.
 */
using System.Linq;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.DisplayOrder
{
    public class GetProductGroupsDisplayOrderHandler : AbstractMessageHandler<GetProductGroupsDisplayOrderRequest>
    {
        private readonly IMapper<IProductGroup, SortableProductGroupDTO> mapper;
        private readonly ISaleableProductGroupProvider productGroupProvider;

        public GetProductGroupsDisplayOrderHandler(IMapper<IProductGroup, SortableProductGroupDTO> mapper,
            ISaleableProductGroupProvider productGroupProvider)
        {
            this.mapper = mapper;
            this.productGroupProvider = productGroupProvider;
        }

        public override Bus.Common.Messages.AbstractMessage Handle(GetProductGroupsDisplayOrderRequest message)
        {
            using (var t = UnitOfWork.Current.BeginTransaction())
            {
                // Sorting happens in the provider; this handler keeps the received order and
                // passes true as the second argument.
                var groups = productGroupProvider.GetSortedGroupsByGroup(message.PosGroupId, true);

                // Mapping is deferred until ToArray, which runs before Commit, so it happens
                // inside the transaction.
                var dtos = groups.Select(g => mapper.Map(g));

                var response = new GetProductGroupsDisplayOrderResponse
                {
                    Groups = dtos.ToArray()
                };

                t.Commit();

                return response;
            }
        }
    }
}
