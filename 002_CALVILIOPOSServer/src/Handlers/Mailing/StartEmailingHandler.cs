/*
 * Starts sending an emailing to a chosen set of customers. The emailing and the customers are
 * loaded from their ids, and emailing.Start receives the customers. An audit event is then
 * registered and the session is flushed. Only after that is the emailing manager woken, so it is
 * told to work once the started state and the audit event have been pushed out of the session.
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
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.Stack.Persistence;



namespace CALVILIO.POS.Server.Handlers.Mailing
{
    public class StartEmailingHandler : AutoCommitMessageHandler<StartEmailingRequest>
    {
        private readonly IAuditEventDAO service;
        private readonly IEmailingRepository emailingRepository;
        private readonly ICustomerRepository customerRepository;
        private readonly IEmailingManager emailingManager;

        public StartEmailingHandler(IAuditEventDAO service, IEmailingRepository emailingRepository, ICustomerRepository customerRepository, IEmailingManager emailingManager)
        {
            this.service = service;
            this.emailingManager = emailingManager;
            this.emailingRepository = emailingRepository;
            this.customerRepository = customerRepository;
        }

        protected override AbstractMessage Process(StartEmailingRequest request)
        {
            Emailing emailing = emailingRepository.FindById(request.EmailingId);
            // The customers come from the id list in the request in a single FindByIds call, and
            // that array is handed to Start unchanged.
            Customer[] customers = customerRepository.FindByIds(request.CustomerIds);

            emailing.Start(customers);

            service.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.EMAILING_START, request)
                .Text(Res.Msg.MSG_SEND_EMAILING, Audit.String(emailing))
                .Details(Audit.Details(emailing)));
            
            // Flushing writes the session's pending changes before Awake is called, rather than
            // after this method returns.
            UnitOfWork.CurrentSession.Flush();

            emailingManager.Awake();

            return new StartEmailingResponse();
        }
    }
}
