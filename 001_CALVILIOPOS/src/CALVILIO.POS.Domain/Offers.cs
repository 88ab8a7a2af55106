/*
 * Models sales offers. A strategy object holds the parameters of one kind of rule: a discount on
 * products from a required quantity, a fixed price per price list, or a pack that discounts target
 * products once source products are bought. An Offer ties a strategy to a date range, a weekly
 * OfferSchedule, a code and a name. Offer.IsApplicableOn checks the deletion flag, then the
 * calendar dates, then the schedule's days and hours. AppliedOffer records an offer used on a
 * sale, either as a full Offer with a quantity or as a bare id and code. In this file the
 * strategies only carry data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Common.Offers;

namespace CALVILIO.POS.Domain.Offers
{
    /// <summary>
    /// Type tells which concrete strategy an instance is. As&lt;T&gt; casts to that strategy and
    /// gives null when the instance is of another type.
    /// </summary>
    public interface IOfferStrategy
    {
        OfferType Type { get; }
        T As<T>() where T : class, IOfferStrategy;
    }

    public abstract class OfferStrategy : IOfferStrategy
    {
        public virtual OfferType Type { get; set; }

        public virtual T As<T>() where T : class, IOfferStrategy
        {
            // The as operator yields null instead of throwing when this instance is not a T.
            return this as T;
        }
    }

    public class DiscountStrategy : OfferStrategy
    {
        /// <summary>
        /// Lets derived types build an instance with no values set, so Type stays at its default
        /// and the arrays stay null.
        /// </summary>
        protected DiscountStrategy()
        {
        }

        /// <summary>
        /// The productIds array is stored as passed, not copied, so later changes the caller makes
        /// to it show through here.
        /// </summary>
        public DiscountStrategy(int[] productIds, decimal requiredQuantity, decimal discountRate)
        {
            Type = OfferType.Discount;
            ProductIds = productIds;
            RequiredQuantity = requiredQuantity;
            DiscountRate = discountRate;
        }

        public virtual int[] ProductIds { get; protected set; }
        public virtual decimal RequiredQuantity { get; protected set; }
        public virtual decimal DiscountRate { get; protected set; }
    }

    public class FixedPriceStrategy : OfferStrategy
    {
        /// <summary>
        /// Initialized here so an instance built by the protected constructor has an empty map, and
        /// GetPrice then returns null for every list.
        /// </summary>
        private IDictionary<int, decimal> prices = new Dictionary<int, decimal>();

        protected FixedPriceStrategy()
        {
        }

        public FixedPriceStrategy(int[] productIds, decimal requiredQuantity, Dictionary<int, decimal> pricesByPriceList)
        {
            Type = OfferType.FixedPrice;
            ProductIds = productIds;
            RequiredQuantity = requiredQuantity;
            // Copied into a new dictionary, so later changes to the caller's dictionary do not
            // reach the offer. A null argument makes the Dictionary constructor throw
            // ArgumentNullException.
            prices = new Dictionary<int, decimal>(pricesByPriceList);
        }

        public virtual int[] ProductIds { get; protected set; }
        public virtual decimal RequiredQuantity { get; protected set; }

        /// <summary>
        /// Returns null when the offer has no price for that list. For example, with prices {1:
        /// 9.95}, GetPrice(1) gives 9.95 and GetPrice(2) gives null.
        /// </summary>
        public virtual decimal? GetPrice(int priceListId)
        {
            decimal price;
            return prices.TryGetValue(priceListId, out price) ? price : (decimal?)null;
        }
    }

    public class PackStrategy : OfferStrategy
    {
        protected PackStrategy()
        {
        }

        public PackStrategy(int[] sourceProductIds, decimal requiredSourceQuantity, int[] targetProductIds, decimal maxTargetQuantity,
            decimal targetDiscountRate)
        {
            // A pack reports its Type as OfferType.DirectDiscount.
            Type = OfferType.DirectDiscount;
            SourceProductIds = sourceProductIds;
            RequiredSourceQuantity = requiredSourceQuantity;
            TargetProductIds = targetProductIds;
            MaxTargetQuantity = maxTargetQuantity;
            TargetDiscountRate = targetDiscountRate;
        }

        public virtual int[] SourceProductIds { get; protected set; }
        public virtual decimal RequiredSourceQuantity { get; protected set; }
        public virtual int[] TargetProductIds { get; protected set; }
        public virtual decimal MaxTargetQuantity { get; protected set; }
        public virtual decimal TargetDiscountRate { get; protected set; }
    }

    public class OfferSchedule
    {
        /// <summary>
        /// By default the schedule allows every day and the whole day, from 00:00:00 to 23:59:59.
        /// </summary>
        public OfferSchedule()
        {
            Monday = Tuesday = Wednesday = Thursday = Friday = Saturday = Sunday = true;
            StartTime = DateTime.Today;
            // One day minus one second gives 23:59:59. Because IsValidAt checks to the tick, a
            // moment at 23:59:59.5 falls outside this default window.
            EndTime = StartTime.AddDays(1).AddSeconds(-1);
        }

        public virtual bool Monday { get; set; }
        public virtual bool Tuesday { get; set; }
        public virtual bool Wednesday { get; set; }
        public virtual bool Thursday { get; set; }
        public virtual bool Friday { get; set; }
        public virtual bool Saturday { get; set; }
        public virtual bool Sunday { get; set; }
        // Only the time of day of StartTime and EndTime counts.
        public virtual DateTime StartTime { get; set; }
        public virtual DateTime EndTime { get; set; }

        public virtual void SetTimeInterval(DateTime start, DateTime end)
        {
            StartTime = start;
            EndTime = end;
        }

        public virtual bool IsValidAt(DateTime moment)
        {
            // The array starts with Sunday because DayOfWeek numbers Sunday as 0, so the cast
            // indexes it directly.
            bool[] days = { Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday };
            if (!days[(int)moment.DayOfWeek]) return false;
            TimeSpan t = moment.TimeOfDay, start = StartTime.TimeOfDay, end = EndTime.TimeOfDay;
            // When start is not after end, the window lies within one day. Otherwise it wraps past
            // midnight: with 22:00-02:00, 23:30 and 01:00 pass and 12:00 fails. The day check uses
            // the moment's own weekday, so 01:00 on a disabled day fails even when the evening
            // before was enabled.
            return start <= end ? t >= start && t <= end : t >= start || t <= end;
        }

        public override string ToString()
        {
            // Lists days from Monday, unlike the Sunday-first array in IsValidAt. Monday and
            // Friday with 09:00-13:00 give "Mon, Fri 09:00-13:00". With no days set, the text
            // starts with a space.
            var names = new[] { "Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Sun" };
            bool[] days = { Monday, Tuesday, Wednesday, Thursday, Friday, Saturday, Sunday };
            var text = string.Join(", ", names.Where((n, i) => days[i]));
            // Escaping the colon keeps a literal ":" instead of the culture's time separator.
            text += string.Format(" {0:HH\\:mm}-{1:HH\\:mm}", StartTime, EndTime);
            return text;
        }
    }

    public class Offer : LogicalDeletionEntity<Offer>
    {
        // The offer of a ticket line that has none: id 0 and an empty code.
        public static readonly Offer Null = new Offer { Code = string.Empty, Name = string.Empty };

        /// <summary>
        /// Every Offer gets a schedule here, so IsApplicableOn and ScheduleDescription can call it
        /// without a null check.
        /// </summary>
        public Offer()
        {
            Schedule = new OfferSchedule();
        }

        /// <summary>
        /// The chained this() runs first, so an offer built here also starts with the all-days,
        /// whole-day schedule.
        /// </summary>
        public Offer(DateTime fromDate, DateTime toDate, string code, string name, IOfferStrategy strategy)
            : this()
        {
            FromDate = fromDate;
            ToDate = toDate;
            Code = code;
            Name = name;
            Strategy = strategy;
        }

        public virtual string Code { get; set; }
        public virtual string Name { get; set; }
        public virtual DateTime FromDate { get; set; }
        public virtual DateTime ToDate { get; set; }
        public virtual OfferApplicationMode ApplicationMode { get; set; }
        public virtual IOfferStrategy Strategy { get; set; }
        public virtual OfferSchedule Schedule { get; protected set; }

        /// <summary>
        /// An offer with no strategy reports itself as a Discount.
        /// </summary>
        public virtual OfferType Type
        {
            get { return Strategy != null ? Strategy.Type : OfferType.Discount; }
        }

        public virtual string ScheduleDescription
        {
            get { return Schedule.ToString(); }
        }

        /// <summary>
        /// Only the calendar dates of FromDate and ToDate are compared. An offer whose ToDate is
        /// 00:00 of a day still applies through that day, as far as its schedule allows.
        /// </summary>
        public virtual bool IsApplicableOn(DateTime moment)
        {
            return !IsDeleted && moment.Date >= FromDate.Date && moment.Date <= ToDate.Date && Schedule.IsValidAt(moment);
        }
    }

    public class AppliedOffer
    {
        /// <summary>
        /// Built this way, Id stays 0 and Code stays null. The id-and-code constructor instead
        /// leaves Offer null and Quantity 0. Ticket.ApplyOffer reads only Offer, so a line given
        /// the id-and-code form ends up reporting Offer.Null.
        /// </summary>
        public AppliedOffer(Offer offer, decimal quantity)
        {
            Offer = offer;
            Quantity = quantity;
        }

        // An offer known only by its id and code, as an imported document names it.
        public AppliedOffer(int id, string code)
        {
            Id = id;
            Code = code;
        }

        public int Id { get; private set; }
        public string Code { get; private set; }

        public Offer Offer { get; private set; }
        public decimal Quantity { get; private set; }
    }
}
