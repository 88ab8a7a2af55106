/*
 * Creates or updates an offer from an edition DTO. Process fetches the entity, or makes a new one
 * when the id is 0. UpdateOffer then copies the scalar fields and schedule, and swaps in a new
 * pricing strategy chosen by the offer type. An audit event describing the updated offer is
 * registered, then the offer goes to the repository.
 */
using System.Linq;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Offers;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Offers
{
    public class SaveOfferHandler : AutoCommitMessageHandler<SaveOfferRequest>
    {
        private readonly IAuditEventDAO audit;
        private readonly IOfferRepository repository;

        public SaveOfferHandler(IAuditEventDAO audit, IOfferRepository repository)
        {
            this.audit = audit;
            this.repository = repository;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(SaveOfferRequest request)
        {
            // Id 0 marks a new offer, so the DTO returned by other handlers with Id = 0 ends up
            // here as an insert.
            var offer = GetOrCreateOffer(request.Data.Id);
            UpdateOffer(offer, request.Data);
            
            // Registered after UpdateOffer, so the audit text and details describe the new values
            // and not the stored ones.
            audit.Register(Services.Audit.Event(Bus.Security.DTOs.AuditEventType.ABM_PromocionGuardar, request)
                .Text(Res.Msg.MSG_OFFER_SAVED, Services.Audit.String(offer))
                .Details(Services.Audit.Details(offer)));
            repository.Save(offer);
            return new SaveOfferResponse();
        }

        /// <summary>
        /// UpdateOffer is public and static, so it can apply a DTO to any Offer without a handler
        /// instance. It overwrites every field, so a DTO with a default schedule clears the days
        /// and hours. The strategy is always replaced by a new object and never mutated.
        /// </summary>
        public static void UpdateOffer(Offer offer, Bus.SystemManagement.DTOs.OfferForEditionDTO data)
        {
            offer.Name = data.Name;
            offer.Code = data.Code;
            offer.FromDate = data.From;
            offer.ToDate = data.To;
            offer.Schedule.Monday = data.Schedule.Monday;
            offer.Schedule.Tuesday = data.Schedule.Tuesday;
            offer.Schedule.Wednesday = data.Schedule.Wednesday;
            offer.Schedule.Thursday = data.Schedule.Thursday;
            offer.Schedule.Friday = data.Schedule.Friday;
            offer.Schedule.Saturday = data.Schedule.Saturday;
            offer.Schedule.Sunday = data.Schedule.Sunday;
            offer.Schedule.StartTime = data.Schedule.StartTime;
            offer.Schedule.EndTime = data.Schedule.EndTime;
            offer.ApplicationMode = data.ApplicationMode;

            // Types are tested in order: Discount, then FixedPrice. Any other type value falls
            // through to the pack strategy.
            if (data.Type == OfferType.Discount)
            {
                offer.Strategy = CreateDiscountStrategy(data);
                return;
            }

            if (data.Type == OfferType.FixedPrice)
            {
                offer.Strategy = CreateFixedPriceStrategy(data);
                return;
            }

            // PackStrategy also gets data.Type, so one strategy class serves every remaining offer
            // type.
            offer.Strategy = CreatePackStrategy(data);
        }

        private static IOfferStrategy CreateDiscountStrategy(Bus.SystemManagement.DTOs.OfferForEditionDTO data)
        {
            // The percentage arrives as a whole number and is stored as a fraction, e.g. 15
            // becomes 0.15m.
            return new DiscountStrategy(data.SourceProducts.Select(x => x.Id).ToArray(), data.RequiredSourceQuantity, data.DiscountPercentage / 100m);
        }

        private static IOfferStrategy CreateFixedPriceStrategy(Bus.SystemManagement.DTOs.OfferForEditionDTO data)
        {
            return new FixedPriceStrategy(
                data.SourceProducts.Select(x => x.Id).ToArray(),
                data.RequiredSourceQuantity,
                data.FixedPrices.Where(x => x.Price.HasValue).ToDictionary(x => x.PriceListId, x => x.Price.Value));
        }

        private static IOfferStrategy CreatePackStrategy(Bus.SystemManagement.DTOs.OfferForEditionDTO data)
        {
            return new PackStrategy(
                data.SourceProducts.Select(x => x.Id).ToArray(),
                data.RequiredSourceQuantity,
                data.TargetProducts.Select(x => x.Id).ToArray(),
                data.MaxTargetQuantity,
                data.DiscountPercentage / 100m) { Type = data.Type };
        }

        private Offer GetOrCreateOffer(int offerId)
        {
            // A new Offer is built in memory only; it reaches storage through repository.Save in
            // Process.
            if (offerId == 0) return new Offer();
            return repository.FindById(offerId);
        }
    }
}
