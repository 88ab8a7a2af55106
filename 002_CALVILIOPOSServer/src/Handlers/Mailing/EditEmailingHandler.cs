/*
 * Answers an edit request by loading the emailing with the requested id and mapping it to the
 * edition DTO that goes back in the response; nothing is changed or stored.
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
    public class EditEmailingHandler : AutoCommitMessageHandler<EditEmailingRequest>
    {
        private readonly IEmailingRepository repository;
        private readonly IMapper<Emailing, EmailingForEditionDTO> mapper;

        public EditEmailingHandler(IEmailingRepository repository, IMapper<Emailing, EmailingForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(EditEmailingRequest request)
        {
            var response = new EditEmailingResponse();
            // This DTO has the same shape that DuplicateEmailingHandler returns and that
            // SaveEmailingHandler reads from request.Data, so the client loads, copies and saves
            // emailings in one format.
            response.Data = mapper.Map(repository.FindById(request.Id));
            return response;
        }
    }
}
