/*
 * Handles the major-group messages of the system-management screens. Create and duplicate produce
 * edition DTOs without persisting anything, edit loads one group for its form, get-all lists every
 * group, validate checks a proposed name, and save and delete change the repository and write an
 * audit event. Each handler receives its repositories, mappers and audit DAO through its
 * constructor. Handlers deriving from AbstractMessageHandler override Handle and open their own
 * transaction on UnitOfWork.Current, while those deriving from AutoCommitMessageHandler override
 * Process instead. Save accepts the same MajorGroupForEditionDTO shape that create, duplicate and
 * edit return, with Id 0 meaning a new group.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Catalogue;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.MajorGroups
{
    /// <summary>
    /// Maps a brand-new, never-saved MajorGroup to an edition DTO; the transaction is committed,
    /// but nothing is added to the repository.
    /// </summary>
    public class CreateMajorGroupHandler : AbstractMessageHandler<CreateMajorGroupRequest>
    {
        private readonly IMapper<MajorGroup, MajorGroupForEditionDTO> mapper;

        public CreateMajorGroupHandler(IMapper<MajorGroup, MajorGroupForEditionDTO> mapper)
        {
            this.mapper = mapper;
        }

        public override Bus.Common.Messages.AbstractMessage Handle(CreateMajorGroupRequest message)
        {
            using (var t = UnitOfWork.Current.BeginTransaction())
            {
                var majorGroup = new MajorGroup();

                var majorGroupDto = mapper.Map(majorGroup);

                t.Commit();

                var response = new CreateMajorGroupResponse { Data = majorGroupDto };
                return response;
            }
        }
    }

    /// <summary>
    /// Deletes the group with the requested Id and records the deletion in the audit log.
    /// </summary>
    public class DeleteMajorGroupHandler:AutoCommitMessageHandler<DeleteMajorGroupRequest>
    {
        private readonly Domain.Repositories.IMajorGroupRepository majorGroupRepository;
        private readonly Services.IAuditEventDAO auditory;

        public DeleteMajorGroupHandler(Domain.Repositories.IMajorGroupRepository majorGroupRepository, Services.IAuditEventDAO auditory)
        {
            this.majorGroupRepository = majorGroupRepository;
            this.auditory = auditory;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(DeleteMajorGroupRequest message)
        {
            var majorGroup = majorGroupRepository.FindById(message.Id);

            // The group's families are replaced with an empty sequence before the delete, so the
            // group holds no family references when it is removed.
            majorGroup.SetFamilies(Enumerable.Empty<Family>());
            majorGroupRepository.Delete(majorGroup);

            // The audit text is built from the entity loaded above, which is still in memory after
            // Delete.
            auditory.Register(Services.Audit.Event(Bus.Security.DTOs.AuditEventType.MajorGroupDelete, message)
                .Text(POS.Common.Localization.Res.Msg.MSG_MAJOR_GROUP_DELETED, Services.Audit.String(majorGroup)));

            return new DeleteMajorGroupResponse();
        }
    }

    /// <summary>
    /// Builds a copy of an existing group as an edition DTO without persisting anything.
    /// </summary>
    public class DuplicateMajorGroupHandler : AbstractMessageHandler<DuplicateMajorGroupRequest>
    {
        private readonly Domain.Repositories.IMajorGroupRepository repository;
        private readonly IMapper<MajorGroup, MajorGroupForEditionDTO> mapper;

        public DuplicateMajorGroupHandler(Domain.Repositories.IMajorGroupRepository repository, IMapper<MajorGroup, MajorGroupForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override Bus.Common.Messages.AbstractMessage Handle(DuplicateMajorGroupRequest message)
        {
            using (var t = UnitOfWork.Current.BeginTransaction())
            {
                var majorGroup = repository.FindById(message.Id);

                var majorGroupDTO = mapper.Map(majorGroup);
                // Id 0 makes a later save treat the DTO as a new group (see GetMajorGroup below),
                // and the name becomes the localized copy-of text around the original name.
                majorGroupDTO.Id = 0;
                majorGroupDTO.Name = POS.Common.Localization.Localize.Text(POS.Common.Localization.Res.Msg.MSG_COPY_OF, majorGroupDTO.Name);

                // Rollback ends the transaction without committing; the DTO was already built, so
                // the response still carries the copy.
                t.Rollback();
                return new DuplicateMajorGroupResponse
                          {
                              Data = majorGroupDTO
                          };
            }

           
        }

    }

    /// <summary>
    /// Loads one group by Id and maps it to the edition DTO, with the mapping done inside the
    /// transaction before it commits.
    /// </summary>
    public class EditMajorGroupHandler:AbstractMessageHandler<EditMajorGroupRequest>
    {
        private readonly Domain.Repositories.IMajorGroupRepository repository;
        private readonly IMapper<MajorGroup, MajorGroupForEditionDTO> mapper;

        public EditMajorGroupHandler(Domain.Repositories.IMajorGroupRepository repository, IMapper<MajorGroup, MajorGroupForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override Bus.Common.Messages.AbstractMessage Handle(EditMajorGroupRequest message)
        {
            using (var t = UnitOfWork.Current.BeginTransaction())
            {
                var majorGroup = repository.FindById(message.Id);

                var response = new EditMajorGroupResponse
                           {
                               Data = mapper.Map(majorGroup)
                           };

                t.Commit();
                return response;
            }
            
        }
    }

    public class GetAllMajorGroupsHandler : AutoCommitMessageHandler<GetAllMajorGroupsRequest>
    {
        private readonly Domain.Repositories.IMajorGroupRepository repository;
        private readonly IMapper<MajorGroup, MajorGroupInListDTO> mapper;

        public GetAllMajorGroupsHandler(Domain.Repositories.IMajorGroupRepository repository, IMapper<MajorGroup, MajorGroupInListDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        /// <summary>
        /// Lists every group returned by FindAll as list DTOs; ToArray runs the mapping before the
        /// response leaves Process.
        /// </summary>
        protected override Bus.Common.Messages.AbstractMessage Process(GetAllMajorGroupsRequest request)
        {
            var response = new GetAllMajorGroupsResponse
            {
                All = repository.FindAll().Select(x => mapper.Map(x)).ToArray()
            };
            return response;
        }
    }

    /// <summary>
    /// Creates or updates a group from an edition DTO, saves it and registers an audit event with
    /// the group's details.
    /// </summary>
    public class SaveMajorGroupHandler : AutoCommitMessageHandler<SaveMajorGroupRequest>
    {
        private readonly Domain.Repositories.IMajorGroupRepository repository;
        private readonly Domain.Repositories.IFamilyRepository familyRepository;
        private readonly Services.IAuditEventDAO auditory;

        public SaveMajorGroupHandler(Domain.Repositories.IMajorGroupRepository repository, Services.IAuditEventDAO auditory, Domain.Repositories.IFamilyRepository familyRepository)
        {
            this.repository = repository;
            this.familyRepository = familyRepository;
            this.auditory = auditory;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(SaveMajorGroupRequest request)
        {
            var majorGroup = GetMajorGroup(request.Data);

            repository.Save(majorGroup);

            auditory.Register(Services.Audit.Event(Bus.Security.DTOs.AuditEventType.MajorGroupSave, request)
                .Text(POS.Common.Localization.Res.Msg.MSG_MAJOR_GROUP_SAVED, Services.Audit.String(majorGroup))
                .Details(Services.Audit.Details(majorGroup)));

            return new SaveCategoryResponse();
        }

        private MajorGroup GetMajorGroup(MajorGroupForEditionDTO dto)
        {
            // Id 0 means a new group; any other Id loads the stored one, whose name and families
            // are then overwritten from the DTO.
            MajorGroup majorGroup = dto.Id == 0
                                        ? new MajorGroup()
                                        : repository.FindById(dto.Id);

            // The name is stored trimmed, which matches the trimmed comparison in
            // ValidateMajorGroupHandler.
            majorGroup.Name = dto.Name.Trim();

            // Each family DTO is resolved by Id to its entity; for example, family Ids 4 and 7
            // give a two-element array that replaces the group's current families.
            Family[] families = dto.Families
                .Select(x => familyRepository.FindById(x.Id))
                .ToArray();

            majorGroup.SetFamilies(families);

            return majorGroup;
        }
    }

    /// <summary>
    /// Checks a proposed group's name and returns at most one notification, for the Name property;
    /// an empty message array means the name passed.
    /// </summary>
    public class ValidateMajorGroupHandler : AutoCommitMessageHandler<ValidateMajorGroupRequest>
    {
        private readonly Domain.Repositories.IMajorGroupRepository repository;

        public ValidateMajorGroupHandler(Domain.Repositories.IMajorGroupRepository repository)
        {
            this.repository = repository;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(ValidateMajorGroupRequest request)
        {
            var dto = request.Data;
            var res = new List<NotificationMessageDTO>();
            // All stored groups are loaded so uniqueness can be checked in memory. The check
            // lowercases both sides, trims only the incoming name and skips the group with the
            // same Id. So re-saving group 3 as "Drinks" passes, while a new group (Id 0) named "
            // drinks " is rejected when "Drinks" exists.
            var all = repository.FindAll();

            // Name must not be null, since Trim is called on it. A whitespace-only name such as "
            // " trims to empty and is reported as empty, and the uniqueness check then does not
            // run.
            if (string.IsNullOrEmpty(dto.Name.Trim()))
                res.Add(new NotificationMessageDTO
                {
                    PropertyName = "Name",
                    MessageText = POS.Common.Localization.Localize.Text(POS.Common.Localization.Res.Msg.MSG_MAJOR_GROUP_NAME_SHOULD_NOT_BE_EMPTY)
                });

            else if (all.Any(n => n.Name.ToLower() == dto.Name.Trim().ToLower() && n.Id != dto.Id))
                res.Add(new NotificationMessageDTO
                {
                    PropertyName = "Name",
                    MessageText = POS.Common.Localization.Localize.Text(POS.Common.Localization.Res.Msg.MSG_MAJOR_GROUP_NAME_SHOULD_BE_UNIQUE)
                });
            
            return new ValidateMajorGroupResponse { Notification = new NotificationDTO { Messages = res.ToArray() } };
        }
    }
}
