/*
 * Stores an emailing taken from the edition DTO and records an audit event for it. GetEmailing
 * either updates the stored emailing with the DTO's id or starts a new one, copying only content,
 * subject and the two images. Process then saves the emailing and registers the audit entry built
 * from it.
 */
using System;

using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Mailing.DTOs;
using CALVILIO.POS.Bus.Mailing.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Mailing;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;



namespace CALVILIO.POS.Server.Handlers.Mailing
{
    public class SaveEmailingHandler : AutoCommitMessageHandler<SaveEmailingRequest>
    {
        private readonly IEmailingRepository repository;
        private readonly IAuditEventDAO dao;

        public SaveEmailingHandler(IEmailingRepository repository, IAuditEventDAO dao)
        {
            this.repository = repository;
            this.dao = dao;
        }

        protected override AbstractMessage Process(SaveEmailingRequest request)
        {
            Emailing emailing = GetEmailing(request.Data);

            repository.Save(emailing);

            dao.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.EMAILING_SAVE, request)
                .Text(Res.Msg.MSG_SAVE_EMAILING, Audit.String(emailing))
                .Details(Audit.Details(emailing)));

            return new SaveEmailingResponse();
        }

        private Emailing GetEmailing(EmailingForEditionDTO data)
        {
            // When no emailing is found for the id, a new one is created, so the same request
            // covers both insert and update.
            Emailing emailing = repository.FindById(data.Id) ?? new Emailing();

            emailing.Content = data.Content;
            // The subject is trimmed before storing, so " Offer " is saved as "Offer".
            // ValidateEmailingHandler applies the same trim when it checks for an empty subject.
            emailing.Subject = data.Subject.Trim();
            emailing.HeaderImage = data.HeaderImage;
            emailing.FooterImage = data.FooterImage;

            return emailing;
        }
    }
}
