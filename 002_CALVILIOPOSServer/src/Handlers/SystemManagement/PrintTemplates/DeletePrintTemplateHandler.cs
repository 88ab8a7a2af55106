/*
 * Deletes a print template after two guards and records the deletion in the audit log. Process
 * refuses when the repository holds exactly one template, or when a point of sale still uses the
 * template for basic or standard invoices, throwing a localized DomainException in either case.
 * Otherwise it loads, deletes and audits the template.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Printing.Tickets;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PrintTemplates
{
	public class DeletePrintTemplateHandler : AutoCommitMessageHandler<DeletePrintTemplateRequest>
	{
		private readonly IPrintTemplateRepository templateRepository;
		private readonly IAuditEventDAO auditory;
		private readonly IPosRepository posRepository;

		public DeletePrintTemplateHandler(IAuditEventDAO auditory, IPosRepository posRepository, IPrintTemplateRepository templateRepository)
		{
			this.posRepository = posRepository;
			this.templateRepository = templateRepository;
			this.auditory = auditory;
		}

		protected override AbstractMessage Process(DeletePrintTemplateRequest request)
		{
			IList<PrintTemplate> all = templateRepository.FindAll();

			// Only a count of exactly one blocks the delete, and this check does not look at which
			// template is being removed.
			if (all.Count() == 1)
			{
				throw new DomainException (Localize.Text (Res.Msg.MSG_UNIQUE_TEMPLATE_CANNOT_BE_DELETED));
			}
			
			Pos pos = GetPosUsingTemplate(request.Id);

			if (pos != null)
			{
				// The message names only the first point of sale found, even when several use the
				// template.
				throw new DomainException(Localize.Text(Res.Msg.MSG_ASSOCIATED_TEMPLATE_CANNOT_BE_DELETED, pos.Name));	
			}
			
			// Loaded before deletion so its text form is still available for the audit message.
			PrintTemplate niceTemplate = templateRepository.FindById(request.Id);

			templateRepository.Delete(niceTemplate);

			auditory.Register(Audit.Event(AuditEventType.PrintTemplateDeleted, request).Text(Res.Msg.MSG_TEMPLATE_DELETED, Audit.String(niceTemplate)));

			return new DeletePrintTemplateResponse();
		}

		private Pos GetPosUsingTemplate(int templateId)
		{
			IList<Pos> existing = posRepository.FindAll();

			// Checks both invoice option sets of each point of sale. The first match in repository
			// order is returned, and null means no point of sale refers to the template.
			Pos found = existing.Where(p => p.BasicInvoiceOptions.PrintTemplate.Id == templateId || p.StandardInvoiceOptions.PrintTemplate.Id == templateId).FirstOrDefault();
			
			return found;
		}
	}
}
