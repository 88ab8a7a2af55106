/*
 * Stores an RDL template edited by the client and records an audit entry for the save, both inside
 * one transaction.
 */
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PrintTemplates
{
	public class SaveRdlTemplateHandler : AbstractMessageHandler<SaveRdlTemplateRequest>
	{
		private readonly IPrintTemplateRepository repository;
		private readonly IMapper<RdlTemplateForEditionDTO, RdlTemplate> mapper;
		private readonly IAuditEventDAO auditory;

		public SaveRdlTemplateHandler(IPrintTemplateRepository repository, IAuditEventDAO auditory, IMapper<RdlTemplateForEditionDTO, RdlTemplate> mapper)
		{
			this.repository = repository;
			this.mapper = mapper;
			this.auditory = auditory;
		}

		public override AbstractMessage Handle(SaveRdlTemplateRequest message)
		{
			using(var tx = UnitOfWork.Current.BeginTransaction())
			{
				// Uses the reverse mapper, from edit DTO to entity, which is the opposite
				// direction from the edit and duplicate handlers.
				var template = mapper.Map(message.Data);

				repository.Save(template);

				// Registered before Commit, so the audit entry is committed in the same
				// transaction as the saved template.
				auditory.Register(Audit.Event(AuditEventType.PrintTemplateSaved, message).Text(Res.Msg.MSG_TEMPLATE_SAVED, Audit.String(template)).Details(Audit.Details(template)));

				tx.Commit();
			}

			// Built after the using block, once the transaction has been committed and disposed.
			return new SaveEscPosTemplateResponse();
		}

	}
}
