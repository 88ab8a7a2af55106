/*
 * Answers a create request with the edit DTO of a new, default EscPosTemplate, so the client can
 * start filling in an ESC/POS template.
 */
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PrintTemplates
{
	public class CreateEscPosTemplateHandler : AbstractMessageHandler<CreateEscPosTemplateRequest>
	{
		private readonly IMapper<EscPosTemplate, EscPosTemplateForEditionDTO> mapper;

		public CreateEscPosTemplateHandler(IMapper<EscPosTemplate, EscPosTemplateForEditionDTO> mapper)
		{
			this.mapper = mapper;
		}

		public override AbstractMessage Handle(CreateEscPosTemplateRequest message)
		{
			// The new template is only mapped and is never given to a repository, so this commit
			// stores nothing from this handler.
			using(var tx = UnitOfWork.Current.BeginTransaction())
			{
				var dto = mapper.Map(new EscPosTemplate());

				tx.Commit();

				return new CreateEscPosTemplateResponse { Data = dto};
			}
		}
	}
}
