/*
 * Despite the class name, this handles GetAllSizeGroupsRequest. Every size group in the repository
 * is mapped to a list DTO and returned as an array, which is empty when no groups exist.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Bus.SystemManagement.DTOs;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.SizeGroups
{
    public class GetAllCategoriesHandler : AutoCommitMessageHandler<GetAllSizeGroupsRequest>
	{
		private readonly ISizeGroupRepository repository;
        private readonly IMapper<SizeGroup, SizeGroupInListDTO> mapper;

		public GetAllCategoriesHandler(ISizeGroupRepository repository, IMapper<SizeGroup, SizeGroupInListDTO> mapper)
		{
			this.repository = repository;
            this.mapper = mapper;
		}

        protected override AbstractMessage Process(GetAllSizeGroupsRequest request)
		{
            // ToArray runs the mapping before the response is built, so the response holds
            // finished DTOs rather than a deferred query.
            var dtos = repository.FindAll()
                .Select(x => mapper.Map(x))
                .ToArray();

            return new GetAllSizeGroupsResponse() { All = dtos };
		}
	}
}
