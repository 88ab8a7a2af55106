/*
 * Returns every time frame that the repository holds, each mapped to a TimeFrameDTO. The request
 * supplies no filter.
 */
using System.Linq;

using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.DTOs;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;


namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetTimeFramesHandler : AutoCommitMessageHandler<GetTimeFramesRequest>
    {
        private readonly ITimeFrameRepository repository;
        private readonly IMapper<TimeFrame, TimeFrameDTO> mapper;

        public GetTimeFramesHandler(ITimeFrameRepository repository, IMapper<TimeFrame, TimeFrameDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetTimeFramesRequest request)
        {
            // The order from GetAll is kept, and ToArray maps each time frame once while the
            // response is built. An empty repository yields an empty array.
            return new GetTimeFramesResponse
            {
                TimeFrames = repository.GetAll().Select(x => mapper.Map(x)).ToArray()
            };
        }
    }
}
