/*
 * Validates a family edition DTO and collects notification messages rather than throwing. It
 * requires non-blank style text and a non-blank name that is unique, ignoring case, among the
 * other families. It also keeps the hierarchy to two levels: a family with children cannot be
 * given a parent, and a chosen parent cannot itself be a child. All families are read once into
 * memory for these checks, inside a transaction committed before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Families
{
    [Handler]
    public class ValidateFamilyHandler : AbstractMessageHandler<ValidateFamilyRequest>
    {
        private readonly IFamilyRepository familyRepository;

        public ValidateFamilyHandler(IFamilyRepository familyRepository)
        {
            this.familyRepository = familyRepository;
        }

        public override AbstractMessage Handle(ValidateFamilyRequest message)
        {
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                var dto = message.Data;

                var messages = new List<NotificationMessageDTO>();

                // Whitespace-only style text counts as empty.
                if (string.IsNullOrEmpty(dto.Style.Text.Trim()))
                {
                    messages.Add(new NotificationMessageDTO { PropertyName = "Style.Text", MessageText = Localize.Text(Res.Msg.MSG_FAMILY_STYLE_TEXT_SHOULD_NOT_BE_EMPTY) });
                }

                var families = familyRepository.FindAll();

                // Excluding Id 0 means "no parent" (ParentFamily.Id 0) matches nothing, so
                // parentFamily stays null.
                var parentFamily = families.SingleOrDefault(x => x.Id == dto.ParentFamily.Id && x.Id != 0);
                // A new family (dto.Id 0) is never considered to have children.
                var childs = families.Where(x => x.ParentFamily.Id == dto.Id && dto.Id != 0);
                // For example, editing family 4, which has children 7 and 9, while choosing parent
                // 2 adds this message.
                if (childs.Count() > 0 && dto.ParentFamily.Id != 0)
                {
                    messages.Add(new NotificationMessageDTO { PropertyName = "ParentFamily", MessageText = Localize.Text(Res.Msg.MSG_FAMILY_PARENT_CAN_NOT_HAVE_CHILDREN) });
                }

                // For example, choosing parent 2 whose own ParentFamily.Id is 1 would make a third
                // level, so this message is added.
                if (parentFamily != null && parentFamily.ParentFamily.Id != 0)
                {
                    messages.Add(new NotificationMessageDTO { PropertyName = "ParentFamily", MessageText = Localize.Text(Res.Msg.MSG_FAMILY_PARENT_CAN_NOT_BE_CHILD) });
                }
                
                // The uniqueness check is in the else-if, so a blank name produces one Name
                // message only.
                if (string.IsNullOrEmpty(dto.Name.Trim()))
                {
                    messages.Add(new NotificationMessageDTO { PropertyName = "Name", MessageText = Localize.Text(Res.Msg.MSG_FAMILY_NAME_SHOULD_NOT_BE_EMPTY) });
                }
                else if (families.Any(family => family.Name.ToLower() == dto.Name.Trim().ToLower()
                        && !(dto.Id == family.Id)))
                {
                    messages.Add(new NotificationMessageDTO { PropertyName = "Name", MessageText = Localize.Text(Res.Msg.MSG_FAMILY_NAME_SHOULD_BE_UNIQUE) });
                }

                var resMessage = new ValidateFamilyResponse
                {
                    Notification = new NotificationDTO { Messages = messages.ToArray() }
                };
                tx.Commit();

                return resMessage;
            }
        }
    }
}
