/*
 * Builds an unsaved copy of an existing series as an edition DTO, loading the original by Id and
 * mapping it.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Series
{
    public class DuplicateSerieHandler : AutoCommitMessageHandler<DuplicateSerieRequest>
    {
        private readonly Domain.Repositories.ISerieRepository repository;
        private readonly IMapper<Serie, Bus.SystemManagement.DTOs.SerieForEditionDTO> mapper;

        public DuplicateSerieHandler(Domain.Repositories.ISerieRepository repository, Mappers.IMapper<Serie, Bus.SystemManagement.DTOs.SerieForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(DuplicateSerieRequest request)
        {
            var entity = repository.FindById(request.Id);

            var serieDto = mapper.Map(entity);
            // Id 0 makes SaveSerieHandler create a new Serie rather than update the original.
            serieDto.Id = 0;

            // The copy gets the localized copy-of name and restarts its numbering: NewNextNumber 1
            // is saved as LastNumber 0.
            serieDto.Name = POS.Common.Localization.Localize.Text(POS.Common.Localization.Res.Msg.MSG_COPY_OF, serieDto.Name);
            serieDto.NewNextNumber = 1;

            return new DuplicateSerieResponse
            {
                Data = serieDto
            };
        }
    }
}
