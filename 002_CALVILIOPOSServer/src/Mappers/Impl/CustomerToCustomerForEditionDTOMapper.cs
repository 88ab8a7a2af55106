/*
 * Prepares what a customer edit form needs: the customer's own fields, plus the full lists of
 * price lists and ticket-shown offers to choose from. Every Map call runs FindAll on both
 * repositories in addition to copying the fields. The same injected price-list and offer mappers
 * convert both the candidate lists and the customer's own selections, so chosen items and
 * candidates share one DTO shape.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    using System.Linq;
    using Bus.Sales.Tickets.DTOs;

    public class CustomerToCustomerForEditionDTOMapper : IMapper<Customer, CustomerForEditionDTO>
    {
        private readonly IMapper<Address, AddressDTO> addressMapper;
        private readonly IMapper<PriceList, PriceListInListDTO> priceListMapper;
        private readonly IPriceListRepository priceListRepository;
        private readonly IOfferRepository offerRepository;
        private readonly IMapper<Domain.Offers.Offer, OfferInListDTO> offerMapper;

        public CustomerToCustomerForEditionDTOMapper(IMapper<Address, AddressDTO> addressMapper, IMapper<PriceList, PriceListInListDTO> priceListMapper, IPriceListRepository priceListRepository, IOfferRepository offerRepository, IMapper<Domain.Offers.Offer, OfferInListDTO> offerMapper)
        {
            this.addressMapper = addressMapper;
            this.priceListRepository = priceListRepository;
            this.offerRepository = offerRepository;
            this.offerMapper = offerMapper;
            this.priceListMapper = priceListMapper;
        }

        public CustomerForEditionDTO Map(Customer source)
        {
            // Only offers whose ApplicationMode is ShowOnTicket become candidates. The customer's
            // own Offers below are mapped without this filter, so they can include offers missing
            // from ExistingOffers.
            var offers =
                    this.offerRepository.FindAll().Where(x => x.ApplicationMode == Common.Offers.OfferApplicationMode.ShowOnTicket).Select(
                    this.offerMapper.Map).ToArray();
            // DiscountRate is multiplied by 100, so a rate of 0.15 shows as 15. A customer without
            // a price list gets an empty PriceListInListDTO rather than null, so the price-list
            // mapper only ever sees a non-null list. Both lists are turned into arrays here, so
            // reading the DTO does not query the repositories again.
            return new CustomerForEditionDTO
                       {
                           Address = this.addressMapper.Map(source.Address),
                           BusinessName = source.BusinessName,
                           Cif = source.Cif,
                           ContactPerson = source.ContactPerson,
                           DiscountPercentage = source.DiscountRate * 100,
                           Email = source.Email,
                           FiscalName = source.FiscalName,
                           Id = source.Id,
                           Telephone = source.Telephone,
                           CardNumber = source.CardNumber,
                           SendMailing = source.SendMailing,
                           ApplySurcharge = source.ApplySurcharge,
                           Notes = source.Notes,
                           ShowNotes = source.ShowNotes,
                           PriceList = source.PriceList == null ? new PriceListInListDTO() : this.priceListMapper.Map(source.PriceList),
                           ExistingPriceLists = this.priceListRepository.FindAll().Select(x => this.priceListMapper.Map(x)).ToArray(),
                           ExistingOffers = offers,
                           Offers = source.Offers.Select(this.offerMapper.Map).ToArray()
                       };
        }
    }
}
