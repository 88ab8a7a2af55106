/*
 * Builds a blank family and maps it to the edition DTO, so the client receives default values for
 * a new family form. The new family is never handed to a repository here.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Families
{
    [Handler]
    public class CreateFamilyHandler : AbstractMessageHandler<CreateFamilyRequest>
    {
        private readonly IMapper<Family, Bus.SystemManagement.DTOs.FamilyForEditionDTO> mapper;

        public CreateFamilyHandler(IMapper<Family, Bus.SystemManagement.DTOs.FamilyForEditionDTO> mapper)
        {
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(CreateFamilyRequest message)
        {
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                var family = new Family();
                // The mapped DTO is what the client edits and later sends back for validation and
                // saving.
                var resultDto = mapper.Map(family);
                tx.Commit();

                return new CreateFamilyResponse { Data = resultDto };
            }
        }
    }
}
