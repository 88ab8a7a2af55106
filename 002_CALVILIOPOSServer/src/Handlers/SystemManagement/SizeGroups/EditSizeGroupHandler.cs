/*
 * Loads one size group by id and returns it mapped to the edition DTO; nothing is changed. This is
 * the same DTO shape that SaveSizeGroupHandler and ValidateSizeGroupHandler receive back.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.SizeGroups
{
    public class EditSizeGroupHandler : AutoCommitMessageHandler<EditSizeGroupRequest>
	{
		private readonly ISizeGroupRepository repository;
		private readonly IMapper<SizeGroup, SizeGroupForEditionDTO> mapper;

		public EditSizeGroupHandler(ISizeGroupRepository repository, IMapper<SizeGroup, SizeGroupForEditionDTO> mapper)
		{
			this.repository = repository;
			this.mapper = mapper;
		}

		protected override AbstractMessage Process(EditSizeGroupRequest request)
		{
            SizeGroup sizeGroup = repository.FindById(request.Id);
			SizeGroupForEditionDTO dto = mapper.Map(sizeGroup);

            return new EditSizeGroupResponse() { Data = dto };
		}
	}
}
