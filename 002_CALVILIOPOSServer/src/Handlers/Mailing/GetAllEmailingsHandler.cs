/*
 * Lists every emailing that the repository's FindAll returns, mapped to EmailingInListDTO rather
 * than to the edition DTO used by the edit and duplicate handlers.
 */
using System.Linq;

using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Mailing.DTOs;
using CALVILIO.POS.Bus.Mailing.Messages;
using CALVILIO.POS.Domain.Mailing;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;



namespace CALVILIO.POS.Server.Handlers.Mailing
{
    public class GetAllEmailingsHandler : AutoCommitMessageHandler<GetAllEmailingsRequest>
    {
        private readonly IEmailingRepository repository;
        private readonly IMapper<Emailing, EmailingInListDTO> mapper;

        public GetAllEmailingsHandler(IEmailingRepository repository, IMapper<Emailing, EmailingInListDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetAllEmailingsRequest request)
        {
            var response = new GetAllEmailingsResponse();
            // The mapping runs inside ToArray, so every emailing is mapped while the request is
            // handled and the response holds a finished array rather than a deferred query.
            response.All = repository.FindAll().Select(x => mapper.Map(x)).ToArray();
            return response;
        }
    }
}
