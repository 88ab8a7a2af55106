/*
 * Checks an RDL template edit DTO and returns each problem as a notification message keyed by
 * property name, without changing stored data. The name must not be blank and must be unique among
 * RDL templates, the body must have a file name, and a language is required. An empty message
 * array means the template passed.
 */
using System.Linq;
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PrintTemplates
{
	public class ValidateRdlTemplateHandler : AbstractMessageHandler<ValidateRdlTemplateRequest>
	{
		private readonly IPrintTemplateRepository repository;

		public ValidateRdlTemplateHandler(IPrintTemplateRepository repository)
		{
			this.repository = repository;
		}

		public override AbstractMessage Handle(ValidateRdlTemplateRequest message)
		{
			using(var tx = UnitOfWork.Current.BeginTransaction())
			{
				var dto = message.Data;
				var messages = new System.Collections.Generic.List<NotificationMessageDTO>();
				var rdlTemplates = repository.FindAll<RdlTemplate>();
				
				// The uniqueness test below runs only when the name is not blank, so the name gets
				// at most one message.
				if(string.IsNullOrEmpty(dto.Name.Trim()))
				{
					messages.Add(new NotificationMessageDTO { PropertyName = "Name", MessageText = Localize.Text(Res.Msg.MSG_TEMPLATE_NAME_SHOULD_BE_NOT_BE_EMPTY) });
				}
				else if(rdlTemplates.Any(n=>n.Name.ToLower() == dto.Name.Trim().ToLower() && n.Id != dto.Id))
				{
					messages.Add(new NotificationMessageDTO { PropertyName = "Name", MessageText = Localize.Text(Res.Msg.MSG_TEMPLATE_NAME_SHOULD_BE_UNIQUE) });
				}
				
				// The body and language checks do not depend on the name result, so all three
				// properties can be reported in one response.
				if(string.IsNullOrEmpty(message.Data.Body.FileName))
				{
					messages.Add(new NotificationMessageDTO { PropertyName = "Body", MessageText = Localize.Text(Res.Msg.MSG_TEMPLATE_BODY_SHOULD_NOT_BE_EMPTY) });
				}

				if(string.IsNullOrEmpty(message.Data.Language))
				{
					messages.Add(new NotificationMessageDTO { PropertyName = "Language", MessageText = Localize.Text(Res.Msg.MSG_TEMPLATE_LANGUAGE_IS_REQUIRED) });
				}
				
				var response = new ValidateRdlTemplateResponse{ Notification = new NotificationDTO{ Messages = messages.ToArray() }};

				tx.Commit();

				return response;
			}
		}
	}
}
