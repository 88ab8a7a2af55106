/*
 * Lists training sessions whose close dates fall between the request's bounds. The repository
 * supplies the sessions and the injected mapper turns each one into a DTO for the response.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetTrainingSessionsHandler : AutoCommitMessageHandler<GetTrainingSessionsRequest>
    {
        private readonly ITrainingSessionRepository repository;
        private readonly IMapper<TrainingSession, TrainingSessionDTO> mapper;

        public GetTrainingSessionsHandler(ITrainingSessionRepository repository, IMapper<TrainingSession, TrainingSessionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetTrainingSessionsRequest request)
        {
            // Filtering is by close date, using the request's FromCloseDate and ToCloseDate rather
            // than generic From and To values, and the bounds are applied by the repository.
            var sessions = this.repository.GetBetweenCloseDates(request.FromCloseDate, request.ToCloseDate);
            // ToArray maps every session here, so an empty result yields an empty Sessions array.
            var sessionDto = sessions.Select(x => mapper.Map(x)).ToArray();

            return new GetTrainingSessionsResponse()
                       {
                           Sessions = sessionDto,
                       };
        }
    }
}
