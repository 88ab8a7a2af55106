/*
 * Prepares an offer for its edit screen. It loads every product (mapped to group DTOs) and every
 * price list, and copies the offer's header and weekly schedule. It lists all offer types and
 * application modes, and gives each price list a fixed-price slot. MapStrategy then fills in the
 * type-specific fields by dispatching on the offer strategy's Type to the overload for that
 * strategy class. Each strategy's product ids are resolved against the same preloaded product
 * array.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.Common.Extensions;
using System;
using System.Linq;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class OfferToOfferForEditionDTOMapper : IMapper<Offer, OfferForEditionDTO>
    {
        private readonly IProductLoader productLoader;
        private readonly IMapper<ProductInListDTO, ProductInGroupDTO> mapper;
        private readonly IPriceListRepository priceListRepository;

        public OfferToOfferForEditionDTOMapper(IProductLoader productLoader, 
                                               IPriceListRepository priceListRepository,
                                               IMapper<ProductInListDTO, ProductInGroupDTO> mapper)
        {
            this.productLoader = productLoader;
            this.priceListRepository = priceListRepository;
            this.mapper = mapper;
        }

        public OfferForEditionDTO Map(Offer source)
        {
            // All products are loaded and mapped on every call, so they can be offered as choices
            // and used to resolve the strategy's ids without further queries.
            var allProducts = productLoader.FindAll().Select(x => mapper.Map(x)).ToArray();
            var priceLists = priceListRepository.FindAll().ToArray();

            // FixedPrices starts with one entry per price list, each with a null price. Only a
            // fixed-price strategy fills these prices in later.
            var dto = new OfferForEditionDTO
                          {
                              Id = source.Id,
                              Code = source.Code,
                              Name = source.Name,
                              From = source.FromDate,
                              To = source.ToDate,
                              ApplicationMode = source.ApplicationMode,
                              Schedule = new OfferScheduleDTO {
                                  StartTime = source.Schedule.StartTime,
                                  EndTime = source.Schedule.EndTime,
                                  Monday = source.Schedule.Monday,
                                  Tuesday = source.Schedule.Tuesday,
                                  Wednesday = source.Schedule.Wednesday,
                                  Thursday = source.Schedule.Thursday,
                                  Friday = source.Schedule.Friday,
                                  Saturday = source.Schedule.Saturday,
                                  Sunday = source.Schedule.Sunday
                              },
                              ExistingProducts = allProducts,
                              ExistingTypes = (Common.Offers.OfferType[])Enum.GetValues(typeof(Common.Offers.OfferType)),
                              ExistingApplicationModes = (Common.Offers.OfferApplicationMode[])Enum.GetValues((typeof(Common.Offers.OfferApplicationMode))),
                              FixedPrices = priceLists.Select(x => new PriceListFixedPriceDTO() {
                                  PriceListId = x.Id, Price = null, PriceListName = x.Name
                              }).ToArray()
                          };

            MapStrategy(source.Strategy, dto, allProducts);
            return dto;
        }

        private void MapStrategy(IOfferStrategy strategy, OfferForEditionDTO dto, ProductInGroupDTO[] allProducts)
        {
            // An offer without a strategy is shown as a Discount with no products or quantities
            // set.
            if (strategy == null)
            {
                dto.Type = Common.Offers.OfferType.Discount;
                return;
            }

            dto.Type = strategy.Type;

            // The overloads are chosen by the casts, so any type other than Discount or FixedPrice
            // is treated as a pack strategy. The cast throws if the strategy is some other class.
            if (dto.Type == Common.Offers.OfferType.Discount)
                MapStrategy((DiscountStrategy) strategy, dto, allProducts);
            else if (dto.Type == Common.Offers.OfferType.FixedPrice)
                MapStrategy((FixedPriceStrategy)strategy, dto, allProducts);
            else
                MapStrategy((PackStrategy)strategy, dto, allProducts);
        }

        private void MapStrategy(DiscountStrategy strategy, OfferForEditionDTO dto, ProductInGroupDTO[] allProducts)
        {
            dto.RequiredSourceQuantity = strategy.RequiredQuantity;
            // A stored rate of 0.25 is shown as 25.
            dto.DiscountPercentage = strategy.DiscountRate * 100;
            dto.SourceProducts = GetProducts(allProducts, strategy.ProductIds);
        }

        private void MapStrategy(PackStrategy strategy, OfferForEditionDTO dto, ProductInGroupDTO[] allProducts)
        {
            dto.DiscountPercentage = strategy.TargetDiscountRate * 100;
            dto.MaxTargetQuantity = strategy.MaxTargetQuantity;
            dto.RequiredSourceQuantity = strategy.RequiredSourceQuantity;
            dto.SourceProducts = GetProducts(allProducts, strategy.SourceProductIds);
            dto.TargetProducts = GetProducts(allProducts, strategy.TargetProductIds);
        }

        private void MapStrategy(FixedPriceStrategy strategy, OfferForEditionDTO dto, ProductInGroupDTO[] allProducts)
        {
            dto.RequiredSourceQuantity = strategy.RequiredQuantity;
            // This fills each price-list slot created in Map with the strategy's price for that
            // list, and can leave it null.
            dto.FixedPrices.Each(x => x.Price = strategy.GetPrice(x.PriceListId));
            dto.SourceProducts = GetProducts(allProducts, strategy.ProductIds);
        }

        private ProductInGroupDTO[] GetProducts(System.Collections.Generic.IEnumerable<ProductInGroupDTO> allProducts,
            System.Collections.Generic.IEnumerable<int> productIds)
        {
            // The result keeps the order of productIds and drops ids with no matching product. A
            // repeated id yields the product twice. For example, ids [5, 9, 5] with only product 5
            // present give [p5, p5]. Each lookup is a linear scan of allProducts.
            return productIds
                    .Select(id => allProducts.FirstOrDefault(p => p.Id == id))
                    .Where(x => x != null)
                    .ToArray();
        }
    }
}
