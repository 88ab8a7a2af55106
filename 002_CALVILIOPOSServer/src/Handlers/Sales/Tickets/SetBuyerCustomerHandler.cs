/*
 * Assigns a buyer customer to a ticket, or clears it, and applies the matching price list. A
 * request customer with id 0 means removal; any other id is mapped from the DTO to a
 * BuyerCustomer. The price list comes from the stored customer when it has one, and otherwise from
 * the point of sale. An audit event then records either the assignment or the removal.
 */
using CALVILIO.POS.Bus.Common.Errors;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Exceptions;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Services;
using CALVILIO.POS.Domain.Contexts;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Validation.Rules;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;
namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class SetBuyerCustomerHandler : AutoCommitMessageHandler<SetBuyerCustomerRequest>
    {
        private readonly ITicketRepository ticketRepository;
        private readonly ICustomerRepository customerRepository;
        private readonly IPosRepository posRepository;
        private readonly IMapper<BuyerCustomerDTO, BuyerCustomer> mapper;
        private readonly IAuditEventDAO auditory;

        public SetBuyerCustomerHandler(ITicketRepository ticketRepository, IMapper<BuyerCustomerDTO, BuyerCustomer> mapper, IAuditEventDAO auditory,
                                        ICustomerRepository customerRepository, IPosRepository posRepository)
        {
            this.ticketRepository = ticketRepository;
            this.posRepository = posRepository;
            this.customerRepository = customerRepository;
            this.mapper = mapper;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(SetBuyerCustomerRequest request)
        {
            var ticket = ticketRepository.GetForModification(request.TicketId);
            // Id 0 is the marker for no customer: the mapper is skipped and null is passed to the
            // ticket, and the audit below records this as a removal.
            var customer = request.Customer.Id == 0 ? null : mapper.Map(request.Customer);
            // For a removal, GetPriceListToApply is called with id 0, so the point-of-sale list
            // applies unless the repository returns a customer for id 0.
            ticket.SetBuyerCustomer(customer, GetPriceListToApply(customer == null ? 0 : customer.Id, request.PosId), true);

            if (customer == null)
            {
                auditory.Register(
                    Audit.Event(Bus.Security.DTOs.AuditEventType.TicketBuyerCustomerSet, request, ticket.Id).
                        Text(Res.Msg.MSG_CUSTOMER_REMOVED_FROM_TICKET));
            }
            else
            {
                auditory.Register(
                    Audit.Event(Bus.Security.DTOs.AuditEventType.TicketBuyerCustomerSet, request, ticket.Id).
                        Text(Res.Msg.MSG_CUSTOMER_ASSIGNED_TO_TICKET, Audit.String(customer)));
            }

            return new SetBuyerCustomerResponse();
        }

        /// <summary>
        /// Resolves the price list through Maybe values. A customer that is not found, or one whose
        /// PriceList is null, falls back to the list of the Pos found by posId. For example,
        /// customer 12 with no list at POS 3 gets POS 3's list, while customer 12 with its own list
        /// keeps that list.
        /// </summary>
        private PriceList GetPriceListToApply(int customerId, int posId)
        {
            var customer = customerRepository.FindById(customerId).ToMaybe();
            return customer.Convert(c => c.PriceList.ToMaybe()).GetValueOr(() => posRepository.FindById(posId).PriceList);
        }
    }
}
