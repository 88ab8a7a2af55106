/*
 * Saves a customer from its edition DTO, inside a transaction the handler opens itself.
 * GetCustomer either creates a new entity or loads the existing one, then copies the DTO onto it
 * and resolves the price list and offers by id. The customer is saved, an audit event with text
 * and details is registered, and only then is the transaction committed. If any step throws,
 * Commit is never reached.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;
using AddressDTO = CALVILIO.POS.Bus.Sales.Tickets.DTOs.AddressDTO;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Customers 
{
    public class SaveCustomerHandler : AbstractMessageHandler<SaveCustomerRequest>
    {
        private readonly ICustomerRepository repository;
        private readonly IPriceListRepository priceListRepository;
        private readonly IAuditEventDAO auditory;
        private readonly IMapper<AddressDTO, Address> mapper;
        private readonly IOfferRepository offerRepository;

        public SaveCustomerHandler(
            ICustomerRepository repository, 
            IAuditEventDAO auditory,
            IMapper<AddressDTO, Address> mapper,
            IPriceListRepository priceListRepository,
            IOfferRepository offerRepository)
        {
            this.repository = repository;
            this.priceListRepository = priceListRepository;
            this.offerRepository = offerRepository;
            this.mapper = mapper;
            this.auditory = auditory;
        }

        public override AbstractMessage Handle(SaveCustomerRequest message)
        {
            using (IGenericTransaction t = UnitOfWork.Current.BeginTransaction())
            {
                var customer = GetCustomer(message.Data);
                repository.Save(customer);
                // The audit entry is registered inside the same transaction, so the save and its
                // log entry commit together.
                auditory.Register(Audit
                    .Event(Bus.Security.DTOs.AuditEventType.CustomerSaved, message)
                    .Text(Res.Msg.MSG_CUSTOMER_SAVED,Audit.String(customer))
                    .Details(Audit.Details(customer)));
                t.Commit();
            }

            // The response is empty; the client gets no saved id back.
            return new SaveCustomerResponse();
        }

        /// <summary>
        /// Id 0 marks a new customer, as produced by the create and duplicate handlers. Any other
        /// id must name an existing customer.
        /// </summary>
        private Customer GetCustomer(CustomerForEditionDTO dto)
        {
            Customer customer = dto.Id == 0 ? new Customer() : repository.FindById(dto.Id);

            customer.Address = mapper.Map(dto.Address);
            // These strings are trimmed before storing, and Trim throws on null, so the DTO must
            // carry empty strings rather than nulls. CardNumber and Notes are stored as sent.
            customer.BusinessName = dto.BusinessName.Trim();
            customer.Cif = dto.Cif.Trim();
            customer.ContactPerson = dto.ContactPerson.Trim();
            // The form's percentage becomes a rate: 12.5 becomes 0.125.
            customer.DiscountRate = dto.DiscountPercentage/100;
            customer.Email = dto.Email.Trim();
            customer.FiscalName = dto.FiscalName.Trim();
            customer.Telephone = dto.Telephone.Trim();
            customer.CardNumber = dto.CardNumber;
            customer.SendMailing = dto.SendMailing;
            customer.ApplySurcharge = dto.ApplySurcharge;
            customer.Notes = dto.Notes;
            customer.ShowNotes = dto.ShowNotes;
            // A price-list id of 0 means no price list, which is stored as null.
            customer.PriceList = dto.PriceList.Id == 0 ? null : priceListRepository.FindById(dto.PriceList.Id);
            
            // The query is deferred, so each offer is fetched by id only when SetOffers enumerates
            // it.
            customer.SetOffers(from o in dto.Offers select offerRepository.FindById(o.Id));

            return customer;
        }
    }
}
