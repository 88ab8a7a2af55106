/*
 * Loads one family by id and returns it mapped to the edition DTO for the edit form. No
 * transaction is opened.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Families
{
    [Handler]
    public class EditFamilyHandler : AbstractMessageHandler<EditFamilyRequest>
    {
        private readonly IFamilyRepository repository;
        private readonly IMapper<Domain.Catalogue.Family, Bus.SystemManagement.DTOs.FamilyForEditionDTO> mapper;

        public EditFamilyHandler(IFamilyRepository repository,
            IMapper<Domain.Catalogue.Family, Bus.SystemManagement.DTOs.FamilyForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(EditFamilyRequest message)
        {
            var family = repository.FindById(message.Id);
           
            // This is the same DTO type that SaveFamilyHandler and ValidateFamilyHandler take as
            // their data, so the form can send it straight back.
            return new EditFamilyResponse { Data = mapper.Map(family) };
        }
    }
}
