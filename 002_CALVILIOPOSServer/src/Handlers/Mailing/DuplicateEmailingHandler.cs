/*
 * Prepares an editable copy of a stored emailing without saving it. The emailing is loaded by the
 * requested id and mapped to the edition DTO. Its id is then cleared and its subject replaced by
 * the localized "copy of" text built from the old subject, and the result is returned to the
 * caller.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Mailing.DTOs;
using CALVILIO.POS.Bus.Mailing.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Mailing;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;



namespace CALVILIO.POS.Server.Handlers.Mailing
{
    public class DuplicateEmailingHandler : AutoCommitMessageHandler<DuplicateEmailingRequest>
    {
        private readonly IEmailingRepository repository;
        private readonly IMapper<Emailing, EmailingForEditionDTO> mapper;

        public DuplicateEmailingHandler(IEmailingRepository repository, IMapper<Emailing, EmailingForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(DuplicateEmailingRequest request)
        {
            Emailing emailing = repository.FindById(request.Id);
            EmailingForEditionDTO data = mapper.Map(emailing);

            // Clearing the id detaches the copy from the source record. Nothing is written here,
            // so the copy exists only once the client saves it.
            data.Id = 0;
            data.Subject = Localize.Text(Res.Msg.MSG_COPY_OF, data.Subject);

            return new DuplicateEmailingResponse { Data = data };
        }
    }
}
