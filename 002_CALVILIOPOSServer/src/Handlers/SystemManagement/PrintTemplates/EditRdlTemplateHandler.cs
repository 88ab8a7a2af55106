/*
 * Loads one RDL template by Id and returns it mapped to its edit DTO, for the client to edit.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PrintTemplates
{
	public class EditRdlTemplateHandler : AbstractMessageHandler<EditRdlTemplateRequest>
	{
		private readonly IPrintTemplateRepository repository;
		private readonly IMapper<RdlTemplate, RdlTemplateForEditionDTO> mapper;
		
		public EditRdlTemplateHandler(IPrintTemplateRepository repository, IMapper<RdlTemplate, RdlTemplateForEditionDTO> mapper)
		{
			this.repository = repository;
			this.mapper = mapper;
		}

		/// <summary>
		/// No transaction is opened here; the mapper receives the entity exactly as FindById
		/// returned it.
		/// </summary>
		public override AbstractMessage Handle(EditRdlTemplateRequest message)
		{
			RdlTemplate rdlTemplate = repository.FindById<RdlTemplate>(message.Id);
			return new EditRdlTemplateResponse { Data = mapper.Map(rdlTemplate) };
		}
	}
}
