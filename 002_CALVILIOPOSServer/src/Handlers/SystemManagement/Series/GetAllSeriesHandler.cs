/*
 * Lists the series shown for management as list DTOs, reading every series from the repository and
 * dropping those flagged for training.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using System.Linq;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Series
{
    public class GetAllSeriesHandler : AutoCommitMessageHandler<GetAllSeriesRequest>
    {
        private readonly IMapper<Serie, Bus.SystemManagement.DTOs.SerieInListDTO> mapper;
        private readonly ISerieRepository serieRepository;

        public GetAllSeriesHandler(IMapper<Serie, Bus.SystemManagement.DTOs.SerieInListDTO> mapper, ISerieRepository serieRepository)
        {
            this.mapper = mapper;
            this.serieRepository = serieRepository;
        }

        protected override AbstractMessage Process(GetAllSeriesRequest request)
        {
            // Training series (IsForTraining true) are excluded; the query is lazy and runs once,
            // when ToArray builds the response.
            var series = serieRepository.FindAll().Where(serie => serie.IsForTraining == false).Select(serie => mapper.Map(serie));

            return new GetAllSeriesResponse
                       {
                           All = series.ToArray() 
                       };
        }
    }
}
