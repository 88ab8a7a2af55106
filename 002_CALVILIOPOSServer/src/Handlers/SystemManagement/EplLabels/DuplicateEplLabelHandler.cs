/*
 * Builds an unsaved copy of an EPL label for editing. The label is loaded and mapped inside a
 * transaction that is rolled back because only reads happen, and the renamed DTO is returned.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Printing.Labels;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;
using CALVILIO.Common.Extensions;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.EplLabels
{
    public class DuplicateEplLabelHandler : AbstractMessageHandler<DuplicateEplLabelRequest>
    {
        private readonly IEplLabelRepository repository;
        private readonly IMapper<EplLabel, EplLabelForEditionDTO> mapper;

        public DuplicateEplLabelHandler(IEplLabelRepository repository, IMapper<EplLabel, EplLabelForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(DuplicateEplLabelRequest message)
        {
            using (IGenericTransaction transaction = UnitOfWork.Current.BeginTransaction())
            {
                var template = this.repository.FindById(message.Id);
                var dto = this.mapper.Map(template);
                // Id 0 makes SaveEplLabelHandler.GetTemplate create a new label when the copy is
                // saved, which leaves the source untouched.
                dto.Id = 0;
                // The name is built from a fixed template through FormatWith, not from the
                // localized copy message used for color groups.
                dto.Name = "Copia de {0}".FormatWith(dto.Name);
                transaction.Rollback();
                return new DuplicateEplLabelResponse {Data = dto};
            }
        }
    }
}
