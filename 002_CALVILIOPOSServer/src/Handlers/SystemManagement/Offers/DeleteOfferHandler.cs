/*
 * Deletes an offer by id, removes it from each customer the repository links to it, and records an
 * audit event naming the offer.
 */
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Server.Services.Security;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Offers
{
    public class DeleteOfferHandler : AutoCommitMessageHandler<DeleteOfferRequest>
    {
        private readonly IAuditEventDAO audit;
        private readonly IOfferRepository repository;
        private readonly ICustomerRepository customerRepository;

        public DeleteOfferHandler(IAuditEventDAO audit, IOfferRepository repository, ICustomerRepository customerRepository)
        {
            this.audit = audit;
            this.repository = repository;
            this.customerRepository = customerRepository;
        }

        protected override AbstractMessage Process(DeleteOfferRequest request)
        {
            var offer = this.repository.FindById(request.Id);
            this.repository.Delete(offer);

            // The customer lookup runs after Delete but uses the same in-memory offer object.
            // Customers are found by that object, and each one drops it.
            var customers = this.customerRepository.FindByOffer(offer);
            customers.Each(x => x.RemoveOffer(offer));

            // The audit text is built from the offer object, which can still be used after
            // deletion.
            this.audit.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.OfferDeleted, request)
                                .Text(Msg.MSG_OFFER_DELETED, Audit.String(offer)));

            return new DeleteOfferResponse();
        }
    }
}
