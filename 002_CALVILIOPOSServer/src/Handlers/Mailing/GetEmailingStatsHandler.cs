/*
 * Reports statistics for one emailing. The emailing named by request.EmailingId is loaded and
 * mapped straight to EmailingStatsDTO, so every figure in the response comes from that mapper.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Mailing.DTOs;
using CALVILIO.POS.Bus.Mailing.Messages;
using CALVILIO.POS.Domain.Mailing;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;



namespace CALVILIO.POS.Server.Handlers.Mailing
{
    public class GetEmailingStatsHandler : AutoCommitMessageHandler<GetEmailingStatsRequest>
    {
        private readonly IEmailingRepository repository;
        private readonly IMapper<Emailing, EmailingStatsDTO> mapper;

        public GetEmailingStatsHandler(IEmailingRepository repository, IMapper<Emailing, EmailingStatsDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetEmailingStatsRequest request)
        {
            // This request names its key EmailingId, unlike the Id field read by the edit and
            // duplicate requests.
            EmailingStatsDTO stats = mapper.Map(repository.FindById(request.EmailingId));
            return new GetEmailingStatsResponse { Stats = stats };
        }
    }
}
