/*
 * Validates the category data sent by the client and reports problems as notification messages
 * instead of throwing. When every check passes, the response carries an empty message array. It
 * checks that the style text and the name are not blank. It also checks that no stored category
 * other than the one being edited already has the same name, ignoring case. All reads happen
 * inside one transaction, which is committed before the response is returned.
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
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;
using CALVILIO.Common.Extensions;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Categories
{
    [Handler]
    public class ValidateCategoryHandler : AbstractMessageHandler<ValidateCategoryRequest>
    {
        private readonly ICategoryRepository categoryRepository;

        public ValidateCategoryHandler(ICategoryRepository categoryRepository)
        {
            this.categoryRepository = categoryRepository;
        }

        public override AbstractMessage Handle(ValidateCategoryRequest message)
        {
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                var messages = new List<NotificationMessageDTO>();

                // Trimming first means whitespace-only text such as "   " counts as empty.
                if (string.IsNullOrEmpty(message.Data.Style.Text.Trim()))
                {
                    messages.Add(new NotificationMessageDTO
                    {
                        PropertyName = "Style.Text",
                        MessageText = Localize.Text(Res.Msg.MSG_CATEGORY_DESCRIPTION_CANNOT_BE_EMPTY)
                    });
                }

                // The duplicate check sits in the else branch, so a blank name yields a single
                // Name message, never two.
                if (string.IsNullOrEmpty(message.Data.Name.Trim()))
                {
                    messages.Add(new NotificationMessageDTO
                    {
                        PropertyName = "Name",
                        MessageText = Localize.Text(Res.Msg.MSG_CATEGORY_NAME_CANNOT_BE_EMPTY)
                    });
                }
                else
                {
                    // Every category is loaded and compared in memory.
                    var categories = categoryRepository.FindAll();
                    // The input is trimmed and lowercased, while the stored name is only
                    // lowercased. Skipping the same Id lets a category keep its own name. For
                    // example, input " Drinks " with Id 5 against a stored "drinks" with Id 7 is a
                    // duplicate, but against a stored "drinks" with Id 5 it is not.
                    if (categories.Any(c => (c.Name.ToLower() == message.Data.Name.Trim().ToLower()) && (message.Data.Id != c.Id )) == true) 
                    {
                        messages.Add(new NotificationMessageDTO
                        {
                            PropertyName = "Name",
                            MessageText = Localize.Text(Res.Msg.MSG_CATEGORY_NAME_DUPLICATED)
                        });
                    }
                }

                var resMessage = new ValidateCategoryResponse
                {
                    Notification = new NotificationDTO { Messages = messages.ToArray() }
                };
                tx.Commit();

                return resMessage;
            }
        }
    }
}
