/*
 * Produces the edition DTO for a new series without saving anything: a Serie of document type
 * Invoice with a fixed default name is built in memory and mapped.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Series
{
    public class CreateSerieHandler : AutoCommitMessageHandler<CreateSerieRequest>
    {
        private readonly IMapper<Serie, SerieForEditionDTO> mapper;

        public CreateSerieHandler(IMapper<Serie,SerieForEditionDTO>mapper)
        {
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(CreateSerieRequest request)
        {
            // Invoice is only the starting type; SaveSerieHandler overwrites DocumentType and Name
            // from the DTO when the series is saved.
            var serieDto = mapper.Map(new Serie(POS.Common.Documents.DocumentType.Invoice,"Nueva Serie"));

            return new CreateSerieResponse
            {
                Data = serieDto
            };
        }
    }
}
