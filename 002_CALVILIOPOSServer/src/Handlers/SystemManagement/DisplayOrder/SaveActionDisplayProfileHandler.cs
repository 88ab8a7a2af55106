/*
 * Creates or updates an action display profile from the edit DTO, saves it and writes a
 * SystemManagementCRUD audit entry naming the profile. The profile is fully built by GetProfile
 * before Save is called, and the audit text is taken from the profile as it was saved.
 */
using System;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Display;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.DisplayOrder
{
    public class SaveActionDisplayProfileHandler : AutoCommitMessageHandler<SaveActionDisplayProfileRequest>
    {
        private readonly IActionDisplayProfileRepository repository;
        private readonly IAuditEventDAO audit;

        public SaveActionDisplayProfileHandler(IActionDisplayProfileRepository repository, 
            IAuditEventDAO audit)
        {
            this.repository = repository;
            this.audit = audit;
        }

        protected override AbstractMessage Process(SaveActionDisplayProfileRequest request)
        {
            var profile = GetProfile(request.Data);
            repository.Save(profile);
            audit.Register(Audit.Event(AuditEventType.SystemManagementCRUD, request)
                .Text(Res.Msg.MSG_ACTION_DISPLAY_PROFILE_SAVED, Audit.String(profile)));
            return new SaveActionDisplayProfileResponse();
        }

        private ActionDisplayProfile GetProfile(Bus.SystemManagement.DTOs.ActionDisplayProfileForEditionDTO data)
        {
            // Id 0 marks a new profile, which is always created as a PCActionDisplayProfile. Any
            // other Id loads the stored profile so that its name and actions are overwritten in
            // place.
            var profile = data.Id == 0 ? new PCActionDisplayProfile() : repository.FindById(data.Id);
            profile.Name = data.Name;
            // The three action groups are passed together, so a save replaces all of them at once.
            profile.SetActions(data.QuickActions, data.CommonActions, data.OtherActions);
            return profile;
        }
    }
}
