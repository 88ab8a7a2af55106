/*
 * Returns an edit DTO that copies a stored RDL template, with the name wrapped in the localized
 * copy message and the Id reset to 0. Nothing is stored.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PrintTemplates
{
	public class DuplicateRdlTemplateHandler : AbstractMessageHandler<DuplicateRdlTemplateRequest>
	{
		private readonly IPrintTemplateRepository repository;
		private readonly IMapper<RdlTemplate, Bus.SystemManagement.DTOs.RdlTemplateForEditionDTO> mapper;

		public DuplicateRdlTemplateHandler(IPrintTemplateRepository repository, IMapper<RdlTemplate, Bus.SystemManagement.DTOs.RdlTemplateForEditionDTO> mapper)
		{
			this.repository = repository;
			this.mapper = mapper;
		}

		public override AbstractMessage Handle(DuplicateRdlTemplateRequest message)
		{
			using(var tx = UnitOfWork.Current.BeginTransaction())
			{
				var template = repository.FindById<RdlTemplate>(message.Id);
				var templateDTO = mapper.Map(template);

				// The Id and the new name change only on the DTO, not on the loaded entity.
				templateDTO.Id = 0;
				templateDTO.Name = Localize.Text( Res.Msg.MSG_COPY_OF, templateDTO.Name);

				//The transaction need to be aborted, so the duplicate won't be persisted.
				tx.Rollback();

				// The DTO was built before the rollback, so the response still carries the copied
				// data.
				return new DuplicateRdlTemplateResponse{ Data = templateDTO};
			}
		}
	}
}
