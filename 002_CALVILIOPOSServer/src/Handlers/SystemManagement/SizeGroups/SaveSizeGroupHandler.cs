/*
 * Saves a size group from its edition DTO, either creating a new group or updating an existing
 * one. GetSizeGroup builds the entity from the DTO. Process then saves it and registers an audit
 * event carrying the group's text and details.
 */
using System;
using System.Linq;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.SizeGroups
{
    public class SaveSizeGroupHandler : AutoCommitMessageHandler<SaveSizeGroupRequest>
	{
		private readonly ISizeGroupRepository repository;
        private readonly IAuditEventDAO auditory;
		private readonly IMapper<SizeDTO, Size> mapper;

		public SaveSizeGroupHandler(ISizeGroupRepository repository, IAuditEventDAO auditory, IMapper<SizeDTO, Size> mapper)
		{
			this.repository = repository;
			this.mapper = mapper;
            this.auditory = auditory;
		}

		protected override AbstractMessage Process(SaveSizeGroupRequest request)
		{
			var group = GetSizeGroup(request.Data);
			repository.Save(group);
			// Auditing comes after Save, so the event describes the group as it was saved.
			auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.SIZE_GROUP_SAVED, request).Text(Res.Msg.MSG_SIZE_GROUP_SAVED, Audit.String(group)).Details(Audit.Details(group)));
			return new SaveSizeGroupResponse();
		}

		/// <summary>
		/// Id 0 means a new group, such as one produced by DuplicateSizeGroupHandler; any other id
		/// loads the existing group. The name is trimmed, so "  Cups " is stored as "Cups".
		/// SetValues receives the mapped DTO sizes as the group's whole value set.
		/// </summary>
		private SizeGroup GetSizeGroup(SizeGroupForEditionDTO dto)
		{
            var entity = dto.Id == 0 ? new SizeGroup() : repository.FindById(dto.Id);
			entity.Name = dto.Name.Trim();
			entity.SetValues(dto.Values.Select(x => mapper.Map(x)));
			return entity;
		}
	}
}
