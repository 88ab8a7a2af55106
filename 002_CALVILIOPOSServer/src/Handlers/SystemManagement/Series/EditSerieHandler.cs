/*
 * Loads one series by the requested Id and returns it mapped to the edition DTO. Nothing is
 * changed.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Series
{
    public class EditSerieHandler : AutoCommitMessageHandler<EditSerieRequest>
    {
        private readonly Domain.Repositories.ISerieRepository repository;
        private readonly IMapper<Serie, Bus.SystemManagement.DTOs.SerieForEditionDTO> mapper;

        public EditSerieHandler(Domain.Repositories.ISerieRepository repository, Mappers.IMapper<Serie, Bus.SystemManagement.DTOs.SerieForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        /// <summary>
        /// The returned DTO type is the one whose Id, Name, DocumentType and NewNextNumber
        /// SaveSerieHandler reads back when the edit is saved.
        /// </summary>
        protected override AbstractMessage Process(EditSerieRequest request)
        {
            var serie = repository.FindById(request.Id);

            return new EditSerieResponse
                       {
                           Data = mapper.Map(serie)
                       };
        }
    }
}
