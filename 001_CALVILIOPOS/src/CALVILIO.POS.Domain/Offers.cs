using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Common.Offers;

namespace CALVILIO.POS.Domain.Offers
{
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
            return this as T;
        }
    }

    public class DiscountStrategy : OfferStrategy
    {
        protected DiscountStrategy()
        {
        }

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
        private IDictionary<int, decimal> prices = new Dictionary<int, decimal>();

        protected FixedPriceStrategy()
        {
        }

        public FixedPriceStrategy(int[] productIds, decimal requiredQuantity, Dictionary<int, decimal> pricesByPriceList)
        {
            Type = OfferType.FixedPrice;
            ProductIds = productIds;
            RequiredQuantity = requiredQuantity;
            prices = new Dictionary<int, decimal>(pricesByPriceList);
        }

        public virtual int[] ProductIds { get; protected set; }
        public virtual decimal RequiredQuantity { get; protected set; }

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
        public OfferSchedule()
        {
            Monday = Tuesday = Wednesday = Thursday = Friday = Saturday = Sunday = true;
        }

        public virtual bool Monday { get; set; }
        public virtual bool Tuesday { get; set; }
        public virtual bool Wednesday { get; set; }
        public virtual bool Thursday { get; set; }
        public virtual bool Friday { get; set; }
        public virtual bool Saturday { get; set; }
        public virtual bool Sunday { get; set; }
        public virtual TimeSpan? StartTime { get; protected set; }
        public virtual TimeSpan? EndTime { get; protected set; }

        public virtual void SetTimeInterval(TimeSpan? start, TimeSpan? end)
        {
            StartTime = start;
            EndTime = end;
        }

        public virtual bool IsValidAt(DateTime moment)
        {
            bool[] days = { Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday };
            if (!days[(int)moment.DayOfWeek]) return false;
            var t = moment.TimeOfDay;
            return (!StartTime.HasValue || t >= StartTime.Value) && (!EndTime.HasValue || t <= EndTime.Value);
        }

        public override string ToString()
        {
            var names = new[] { "Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Sun" };
            bool[] days = { Monday, Tuesday, Wednesday, Thursday, Friday, Saturday, Sunday };
            var text = string.Join(", ", names.Where((n, i) => days[i]));
            if (StartTime.HasValue || EndTime.HasValue)
                text += string.Format(" {0:hh\\:mm}-{1:hh\\:mm}", StartTime ?? TimeSpan.Zero, EndTime ?? new TimeSpan(23, 59, 0));
            return text;
        }
    }

    public class Offer : LogicalDeletionEntity<Offer>
    {
        public Offer()
        {
            Schedule = new OfferSchedule();
        }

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

        public virtual OfferType Type
        {
            get { return Strategy != null ? Strategy.Type : OfferType.Discount; }
        }

        public virtual string ScheduleDescription
        {
            get { return Schedule.ToString(); }
        }

        public virtual bool IsApplicableOn(DateTime moment)
        {
            return !IsDeleted && moment.Date >= FromDate.Date && moment.Date <= ToDate.Date && Schedule.IsValidAt(moment);
        }
    }

    public class AppliedOffer
    {
        public AppliedOffer(Offer offer, decimal quantity)
        {
            Offer = offer;
            Quantity = quantity;
        }

        public Offer Offer { get; private set; }
        public decimal Quantity { get; private set; }
    }
}
