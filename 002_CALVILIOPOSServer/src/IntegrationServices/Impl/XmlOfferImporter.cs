/*
 * Imports offers from the XML "Offers" section into the persistence session. GetItem reads an
 * offer element into an XOffer, and the private helpers parse whichever of the three strategy
 * blocks (Custom, Discount, FixedPrice) is present, along with their prices. SaveItem then loads
 * or creates the Offer by its XML Id, builds a fresh strategy from the present block, and copies
 * the dates, application mode and weekly schedule onto the offer. It flushes and evicts each offer
 * before the next one. SortExpression supplies a deletion-date key, and FormatErrorMessage names a
 * failing offer by its Id and Name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CALVILIO.Common.DBC;
using CALVILIO.Common.System;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Offers;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Infrastructure.System.Impl;
using CALVILIO.POS.Server.Extensions;
using CALVILIO.Stack.Persistence;
using log4net;
using NHibernate;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlOfferImporter : XmlElementImporter<XmlOfferImporter.XOffer>
    {
        public XmlOfferImporter(IXsdValidator validator, ILog logger)
            : base(validator, logger)
        { }

        protected override string ElementName
        {
            get { return "Offers"; }
        }

        /// <summary>
        /// DeletionDate is the only field read as optional. The three detail helpers return a
        /// not-found wrapper when their block is absent, and GetStrategy, not this method, checks
        /// which of them is present.
        /// </summary>
        protected override XOffer GetItem(XElement element)
        {
            var offer = new XOffer
            {
                Id = element.Required<int>("Id"),
                Name = element.Required<string>("Name"),
                Code = element.Required<string>("Code"),
                ApplicationMode = element.Required<string>("ApplicationMode"),
                FromDate = element.Required<DateTime>("FromDate"),
                ToDate = element.Required<DateTime>("ToDate"),
                StartTime = element.Required<TimeSpan>("StartTime"),
                EndTime = element.Required<TimeSpan>("EndTime"),
                ApplyOnMonday = element.Required<bool>("ApplyOnMonday"),
                ApplyOnTuesday = element.Required<bool>("ApplyOnTuesday"),
                ApplyOnWednesday = element.Required<bool>("ApplyOnWednesday"),
                ApplyOnThursday = element.Required<bool>("ApplyOnThursday"),
                ApplyOnFriday = element.Required<bool>("ApplyOnFriday"),
                ApplyOnSaturday = element.Required<bool>("ApplyOnSaturday"),
                ApplyOnSunday = element.Required<bool>("ApplyOnSunday"),
                CustomDetails = GetCustomDetails(element),
                DiscountDetails = GetDiscountDetails(element),
                FixedPriceDetails = GetFixedPriceDetails(element),
                DeletionDate = element.OptionalNullable<DateTime>("DeletionDate")
            };
            return offer;
        }

        protected override void SaveItem(XOffer xOffer, GlobalData global)
        {
            // The XML Id is used directly as the database key, so importing the same Id again
            // updates the stored offer instead of adding another.
            var offer = UnitOfWork.CurrentSession.Get<Offer>(xOffer.Id);
            // A new strategy object is built on every import, for new and existing offers alike,
            // and it replaces the offer's previous strategy below.
            var strategy = GetStrategy(xOffer);
            if (offer == null)
            {
                // A new offer takes the XML Id rather than a generated one. The strategy is saved
                // before the offer that refers to it is written.
                offer = new Offer(xOffer.FromDate, xOffer.ToDate, xOffer.Name, xOffer.Code, strategy)
                    .SetIdFromIntegrationServices(xOffer.Id);

                UnitOfWork.CurrentSession.Save(strategy);
                UpdateDeletionDate(offer, xOffer.DeletionDate);
                // Replicate inserts the offer under its given Id. ReplicationMode.Exception makes
                // NHibernate throw, rather than overwrite, if a row with that Id already exists.
                UnitOfWork.CurrentSession.Replicate(offer, ReplicationMode.Exception);
            }

            // This runs for both new and existing offers, so the assignments below also apply to
            // an offer created just above.
            UpdateDeletionDate(offer, xOffer.DeletionDate);
            offer.Strategy = strategy;
            // The parse ignores letter case, so a value differing only in case still matches. A
            // string naming no OfferApplicationMode member makes Enum.Parse throw.
            offer.ApplicationMode = (OfferApplicationMode)Enum.Parse(typeof(OfferApplicationMode), xOffer.ApplicationMode, true);
            offer.FromDate = xOffer.FromDate;
            offer.ToDate = xOffer.ToDate;
            // Only the time of day is kept. Each TimeSpan is added to today's date, so StartTime
            // 09:30 and EndTime 14:00 become today at 09:30 and today at 14:00.
            offer.Schedule.SetTimeInterval(SystemTime.Today().Add(xOffer.StartTime), SystemTime.Today().Add(xOffer.EndTime));
            offer.Schedule.Monday = xOffer.ApplyOnMonday;
            offer.Schedule.Tuesday = xOffer.ApplyOnTuesday;
            offer.Schedule.Wednesday = xOffer.ApplyOnWednesday;
            offer.Schedule.Thursday = xOffer.ApplyOnThursday;
            offer.Schedule.Friday = xOffer.ApplyOnFriday;
            offer.Schedule.Saturday = xOffer.ApplyOnSaturday;
            offer.Schedule.Sunday = xOffer.ApplyOnSunday;

            // Flushing writes this offer now. Evicting it detaches it from the session, so it is
            // no longer tracked while the following items are saved.
            UnitOfWork.CurrentSession.Flush();
            UnitOfWork.CurrentSession.Evict(offer);
        }

        /// <summary>
        /// Requires exactly one of the three detail blocks; with none, or with two or more,
        /// Check.Require fails before any strategy is built. Because exactly one IfPresent callback
        /// then runs, no assignment below overwrites another.
        /// </summary>
        private IOfferStrategy GetStrategy(XOffer item)
        {
            var details = new[] { item.CustomDetails.IsPresent, item.DiscountDetails.IsPresent, item.FixedPriceDetails.IsPresent };
            var count = details.Count(x => x);
            Check.Require(count == 1, "No debería existir más de una estrategia definida en el Xml");

            IOfferStrategy strategy = null;

            // A Custom block becomes a PackStrategy built from both product lists, the required
            // and maximum quantities and the discount rate.
            item.CustomDetails.IfPresent(details1 =>
            {
                strategy = new PackStrategy(
                    details1.SourceProductIds,
                    details1.RequiredQuantity,
                    details1.TargetProductIds,
                    details1.MaxQuantity,
                    details1.DiscountRate);
            });

            item.FixedPriceDetails.IfPresent(details2 =>
            {
                // ToDictionary is where the lazily built price sequence is first enumerated. A
                // price without a PriceListId therefore throws here, during SaveItem, rather than
                // in GetItem. Two prices with the same PriceListId also throw, because dictionary
                // keys must be unique.
                strategy =
                        new FixedPriceStrategy(
                            details2.ProductIds,
                            details2.RequiredQuantity,
                            details2.Prices.ToDictionary(x => x.PriceListId, x => x.Value));
            });

            item.DiscountDetails.IfPresent(details3 =>
            {
                strategy = new DiscountStrategy(details3.ProductIds, details3.RequiredQuantity, details3.DiscountRate);
            });

            return strategy;
        }

        /// <summary>
        /// The required quantity and product Ids come from the Products child, and each price comes
        /// from the Prices child.
        /// </summary>
        private XOptional<XFixedPrice> GetFixedPriceDetails(XElement element)
        {
            var fixedPrice = element.Element("FixedPrice");
            if (fixedPrice == null)
            {
                return XOptionalNullable<XFixedPrice>.NotFound("FixedPrice");
            }

            var products = fixedPrice.Element("Products");
            var prices = fixedPrice.Element("Prices");

            // Prices is left as an unevaluated Select, so GetPrice runs only when the sequence is
            // enumerated, and again on every enumeration.
            var details = new XFixedPrice
            {
                RequiredQuantity = products.Required<decimal>("RequiredQuantity"),
                ProductIds = products.Elements("Product").Select(x => x.Required<int>("Id")).ToArray(),
                Prices = prices.Elements("Price").Select(x => GetPrice(element, x))
            };

            return XOptionalNullable<XFixedPrice>.Found("FixedPrice", details);
        }

        /// <summary>
        /// The offer element is passed in only so its Name can go into the error message. A
        /// PriceListId that is absent, or present without a value, throws ArgumentException.
        /// </summary>
        private XPrice GetPrice(XElement offer, XElement price)
        {
            var priceListId = price.Optional<int>("PriceListId");
            if (!priceListId.IsPresent || !priceListId.HasValue)
            {
                throw new ArgumentException(Localize.Text(Res.Msg.MSG_OFFER_PRICES_WITHOUT_PRICELIST_ID, offer.Required<string>("Name")));
            }
            var result = new XPrice
            {
                PriceListId = priceListId.Value,
                Value = price.Required<decimal>("Value")
            };
            return result;
        }

        /// <summary>
        /// A Discount block with no Product elements throws, so a discount offer always lists at
        /// least one product.
        /// </summary>
        private XOptional<XDiscount> GetDiscountDetails(XElement element)
        {
            var discount = element.Element("Discount");
            if (discount == null) return XOptionalNullable<XDiscount>.NotFound("Discount");

            var products = discount.Element("Products");
            var details = new XDiscount
            {
                DiscountRate = products.Required<decimal>("DiscountRate"),
                RequiredQuantity = products.Required<decimal>("RequiredQuantity"),
                ProductIds = products.Elements("Product").Select(x => x.Required<int>("Id")).ToArray()
            };

            if (details.ProductIds.Length == 0)
            {
                throw new InvalidOperationException(Localize
                    .Text(Res.Msg.MSG_OFFER_MUST_HAVE_AT_LEAST_ONE_SOURCE_PRODUCT));
            }
            return XOptionalNullable<XDiscount>.Found("Discount", details);
        }

        /// <summary>
        /// The discount rate and maximum quantity are read from TargetProducts, and the required
        /// quantity from SourceProducts. Both product lists must be non-empty.
        /// </summary>
        private XOptional<XCustom> GetCustomDetails(XElement element)
        {
            var custom = element.Element("Custom");
            if (custom == null) return XOptionalNullable<XCustom>.NotFound("Custom");

            var sourceProducts = custom.Element("SourceProducts");
            var targetProducts = custom.Element("TargetProducts");

            var details = new XCustom
            {
                DiscountRate = targetProducts.Required<decimal>("DiscountRate"),
                RequiredQuantity = sourceProducts.Required<decimal>("RequiredQuantity"),
                MaxQuantity = targetProducts.Required<decimal>("MaxQuantity"),
                SourceProductIds = sourceProducts.Elements("Product").Select(x => x.Required<int>("Id")).ToArray(),
                TargetProductIds = targetProducts.Elements("Product").Select(x => x.Required<int>("Id")).ToArray()
            };

            // The source list is checked first, so when both lists are empty the source-product
            // message is the one raised.
            if (details.SourceProductIds.Length == 0)
            {
                throw new InvalidOperationException(Localize
                    .Text(Res.Msg.MSG_OFFER_MUST_HAVE_AT_LEAST_ONE_SOURCE_PRODUCT));
            }
            if (details.TargetProductIds.Length == 0)
            {
                throw new InvalidOperationException(Localize
                    .Text(Res.Msg.MSG_OFFER_MUST_HAVE_AT_LEAST_ONE_TARGET_PRODUCT));
            }
            return XOptionalNullable<XCustom>.Found("Custom", details);
        }

        protected override string FormatErrorMessage(XOffer item)
        {
            return Localize.Text(Res.Msg.MSG_ERROR_WHILE_IMPORTING_OFFER, item.Id, item.Name);
        }

        /// <summary>
        /// An offer with a deletion date is keyed by that date, and every other offer gets
        /// DateTime.MaxValue. Under an ascending sort, an offer deleted earlier comes before one
        /// deleted later, and undeleted offers come last.
        /// </summary>
        protected override Func<XOffer, object> SortExpression
        {
            get { return x => x.DeletionDate.IsPresent && x.DeletionDate.HasValue ? x.DeletionDate.Value : DateTime.MaxValue; }
        }

        /// <summary>
        /// The flat form of one offer element as read from XML, before any domain object is
        /// touched. GetStrategy requires exactly one of the three detail wrappers to be found.
        /// </summary>
        public class XOffer
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public string Code { get; set; }
            public string ApplicationMode { get; set; }
            /// <summary>
            /// The wrapper tells an absent element apart from one present without a value.
            /// SortExpression treats both the same as not deleted.
            /// </summary>
            public XOptionalNullable<DateTime> DeletionDate { get; set; }
            
            public DateTime FromDate { get; set; }
            public DateTime ToDate { get; set; }
            public TimeSpan StartTime { get; set; }
            public TimeSpan EndTime { get; set; }
            public bool ApplyOnMonday { get; set; }
            public bool ApplyOnTuesday { get; set; }
            public bool ApplyOnWednesday { get; set; }
            public bool ApplyOnThursday { get; set; }
            public bool ApplyOnFriday { get; set; }
            public bool ApplyOnSaturday { get; set; }
            public bool ApplyOnSunday { get; set; }

            public XOptional<XCustom> CustomDetails { get; set; }
            public XOptional<XDiscount> DiscountDetails { get; set; }
            public XOptional<XFixedPrice> FixedPriceDetails { get; set; }
        }

        /// <summary>
        /// Input for a PackStrategy: a source product list with its required quantity, and a target
        /// list with a maximum quantity and discount rate.
        /// </summary>
        public class XCustom
        {
            public decimal RequiredQuantity { get; set; }
            public decimal MaxQuantity { get; set; }
            public decimal DiscountRate { get; set; }
            public int[] SourceProductIds { get; set; }
            public int[] TargetProductIds { get; set; }
        }

        public class XDiscount
        {
            public int[] ProductIds { get; set; }
            public decimal DiscountRate { get; set; }
            public decimal RequiredQuantity { get; set; }
        }

        /// <summary>
        /// Prices stays a lazy sequence from GetFixedPriceDetails; GetStrategy is where it is first
        /// evaluated.
        /// </summary>
        public class XFixedPrice
        {
            public int[] ProductIds { get; set; }
            public decimal RequiredQuantity { get; set; }
            public IEnumerable<XPrice> Prices { get; set; }
        }

        /// <summary>
        /// One price for one price list. GetStrategy keys these by PriceListId.
        /// </summary>
        public class XPrice
        {
            public int PriceListId { get; set; }
            public decimal Value { get; set; }
        }
    }
}
