/*
 * Checks an EPL label from the edit form and returns failed rules as notification messages keyed
 * by property name. The work runs inside a transaction that is committed once the response is
 * built. Unlike the color group check, there are only name rules: the name must not be blank and
 * must not match another stored label.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Printing.Labels;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.EplLabels
{
    public class ValidateEplLabelHandler : AbstractMessageHandler<ValidateEplLabelRequest>
    {
        /// <summary>
        /// These messages are fixed text constants rather than localized resources.
        /// </summary>
        public const string MSG_NAME_SHOULD_BE_UNIQUE = "Ya existe una plantilla con ese nombre. Debe introducir un nombre diferente para esta plantilla.";
        public const string MSG_NAME_SHOULD_NOT_BE_EMPTY = "Debe introducir un nombre para la plantilla.";

        private readonly IEplLabelRepository repository;

        public ValidateEplLabelHandler(IEplLabelRepository repository)
        {
            this.repository = repository;
        }

        public override AbstractMessage Handle(ValidateEplLabelRequest message)
        {
            using (IGenericTransaction transaction = UnitOfWork.Current.BeginTransaction())
            {
                var dto = message.Data;
                var notificationMessages = new List<NotificationMessageDTO>();
                // All labels are loaded up front, even when the name turns out to be blank and the
                // duplicate check never runs.
                var templates = this.repository.FindAll();
                
                if (string.IsNullOrEmpty(dto.Name.Trim()))
                {
                    notificationMessages.Add(new NotificationMessageDTO { PropertyName = "Name", MessageText = MSG_NAME_SHOULD_NOT_BE_EMPTY });
                }
                else if (templates.Any(template => template.Name.ToLower() == dto.Name.ToLower().Trim() && dto.Id != template.Id))
                {
                    notificationMessages.Add(new NotificationMessageDTO { PropertyName = "Name", MessageText = MSG_NAME_SHOULD_BE_UNIQUE });
                }
                
                var response = new ValidateEplLabelResponse { Notification = new NotificationDTO { Messages = notificationMessages.ToArray() } };
                transaction.Commit();
                
                return response;
            }
        }
    }
}
