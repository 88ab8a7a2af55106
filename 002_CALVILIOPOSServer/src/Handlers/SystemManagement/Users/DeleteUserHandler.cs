/*
 * Deletes a user by id after checking that at least one administrator would remain, then registers
 * an audit event naming the deleted user. A refused deletion throws before anything is removed or
 * audited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Users
{
    public class DeleteUserHandler : AutoCommitMessageHandler<DeleteUserRequest>
    {
        private readonly IUserRepository userRepository;
        private readonly IAuditEventDAO auditory;

        public DeleteUserHandler(IUserRepository userRepository, IAuditEventDAO auditory)
        {
            this.userRepository = userRepository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(DeleteUserRequest message)
        {
            User user = userRepository.FindById(message.Id);
            // A copy of all users is taken so the loaded user can be removed from it and the rest
            // checked; for example, with users A (admin) and B, deleting A leaves only B, no admin
            // is found and a DomainException is thrown.
            List<User> allUsers = new List<User>(userRepository.FindAll());
            allUsers.Remove(user);
            if (!allUsers.Any(x => x.Profile.IsAdmin))
            {
                throw new DomainException(Localize.Text(Res.Msg.MSG_AT_LEAST_ONE_USER_MUST_BE_ADMINISTRATOR));
            }
            userRepository.Delete(user);
            auditory.Register(Audit.Event(AuditEventType.DELETION_USER, message).Text(Res.Msg.MSG_USER_DELETED, Audit.String(user)));
            return new DeleteUserResponse();
        }
    }
}
