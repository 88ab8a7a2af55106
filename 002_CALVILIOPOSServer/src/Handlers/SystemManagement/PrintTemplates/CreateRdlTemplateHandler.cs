/*
 * Answers a create request with the edit DTO of a new, default RdlTemplate, giving the client a
 * blank RDL template to fill in.
 */
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PrintTemplates
{
	public class CreateRdlTemplateHandler : AbstractMessageHandler<CreateRdlTemplateRequest>
	{
		private readonly IMapper<RdlTemplate, RdlTemplateForEditionDTO> mapper;

		public CreateRdlTemplateHandler(IMapper<RdlTemplate, RdlTemplateForEditionDTO> mapper)
		{
			this.mapper = mapper;
		}

		public override AbstractMessage Handle(CreateRdlTemplateRequest message)
		{
			// The template is only mapped inside the transaction and is never saved, so the commit
			// persists nothing from here.
			using(var tx = UnitOfWork.Current.BeginTransaction())
			{
				var dto = mapper.Map(new RdlTemplate());

				tx.Commit();

				return new CreateRdlTemplateResponse { Data = dto};
			}
		}
	}
}
