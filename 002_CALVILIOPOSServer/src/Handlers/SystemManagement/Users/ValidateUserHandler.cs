/*
 * Checks an edit-form user DTO and returns every problem as a notification message keyed by the
 * DTO property name, instead of stopping at the first, so the client can mark each field. It
 * covers empty style text and name, case-insensitive uniqueness of name and card number against
 * other users, a digits-only password, an assigned profile and the rule that at least one
 * administrator must remain. Users with the same Id as the DTO are left out of the uniqueness and
 * administrator checks, so a user never clashes with itself.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Users
{
    public class ValidateUserHandler : AbstractMessageHandler<ValidateUserRequest>
    {
        private readonly IUserRepository userRepository;

        public ValidateUserHandler(IUserRepository userRepository)
        {
            this.userRepository = userRepository;
        }

        public override AbstractMessage Handle(ValidateUserRequest message)
        {
            using (IGenericTransaction transaction = UnitOfWork.Current.BeginTransaction())
            {
                UserForEditionDTO dto = message.Data;
                var messages = GetValidationMessages(dto);
                var response = new ValidateUserResponse
                                   {
                                       Notification = new NotificationDTO
                                                          {
                                                              Messages = messages.ToArray()
                                                          }
                                   };
                transaction.Commit();
                return response;
            }
        }

        public IList<NotificationMessageDTO> GetValidationMessages(UserForEditionDTO dto)
        {
            List<NotificationMessageDTO> messages = new List<NotificationMessageDTO>();
            if (string.IsNullOrEmpty(dto.Style.Text.Trim()))
            {
                messages.Add(new NotificationMessageDTO
                                 {
                                     PropertyName = "Style.Text", 
                                     MessageText = Localize.Text(Res.Msg.MSG_USER_STYLE_TEXT_SHOULD_NOT_BE_EMPTY)
                                 });
            }
            // All users are loaded once and reused by the name, card-number and administrator
            // checks.
            IList<User> existingUsers = userRepository.FindAll();
            if (string.IsNullOrEmpty(dto.Name.Trim()))
            {
                messages.Add(new NotificationMessageDTO
                                 {
                                     PropertyName = "Name", 
                                     MessageText = Localize.Text(Res.Msg.MSG_USER_NAME_SHOULD_NOT_BE_EMPTY)
                                 });
            }
            else if (existingUsers.Any(user => user.Name.ToLower() == dto.Name.Trim().ToLower() && dto.Id != user.Id))
            {
                messages.Add(new NotificationMessageDTO
                                 {
                                     PropertyName = "Name", 
                                     MessageText = Localize.Text(Res.Msg.MSG_USER_NAME_SHOULD_BE_UNIQUE)
                                 });
            }
            // A null password is not checked, and an empty one passes because the pattern allows
            // zero digits; "1234" passes while "12a4" adds the message.
            if (dto.Password != null && !Regex.IsMatch(dto.Password, @"^\d*$"))
            {
                messages.Add(new NotificationMessageDTO
                                 {
                                     PropertyName = "Password",
                                     MessageText = Localize.Text(Res.Msg.MSG_USER_PASSWORD_MUST_BE_NUMERIC)
                                 });
            }
            // A profile with Id 0 counts as unassigned, just like a missing one.
            if (dto.Profile == null || dto.Profile.Id == 0)
            {
                messages.Add(new NotificationMessageDTO
                                 {
                                     PropertyName = "Profile",
                                     MessageText = Localize.Text(Res.Msg.MSG_PROFILE_MUST_BE_ASSIGNED)
                                 });
            }
            if (!string.IsNullOrEmpty(dto.CardNumber.Trim()))
            {
                // Only the first other user with the same card number is reported, and its name
                // and stored card number are put into the message.
                User other = 
                    existingUsers
                    .Where(x => x.Id != dto.Id)
                    .Where(x => x.CardNumber.ToLower() == dto.CardNumber.Trim().ToLower())
                    .FirstOrDefault();
                if (other != null)
                {
                    messages.Add(new NotificationMessageDTO
                                     {
                                         PropertyName = "CardNumber",
                                         MessageText = Localize.Text(
                                             Res.Msg.MSG_DUPLICATED_USER_CARD_NUMBER,
                                             other.Name,
                                             other.CardNumber)
                                     });
                }
            }
            EnsureThatAtLeastExistsOneAdministratorUser(dto, existingUsers, messages);
            return messages;
        }

        /// <summary>
        /// Passes when another user is already an administrator, or when the DTO's own profile says
        /// administrator; otherwise adds a Profile message. For example, if user 1 is the only
        /// admin and is being edited to a non-admin profile, both checks fail and the message is
        /// added. A null profile with no other admin gets this message besides the
        /// unassigned-profile one.
        /// </summary>
        private void EnsureThatAtLeastExistsOneAdministratorUser(
            UserForEditionDTO dto, 
            IEnumerable<User> existingUsers,
            ICollection<NotificationMessageDTO> messages)
        {
            if (existingUsers.Any(user => user.Id != dto.Id && user.Profile.IsAdmin))
            {
                return;
            }
            if (dto.Profile != null && dto.Profile.IsAdmin)
            {
                return;
            }
            messages.Add(new NotificationMessageDTO()
                             {
                                 PropertyName = "Profile",
                                 MessageText = Localize.Text(Res.Msg.MSG_AT_LEAST_ONE_USER_MUST_BE_ADMINISTRATOR)
                             });
        }
    }
}
