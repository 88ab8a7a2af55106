using System;
using System.Collections.Generic;
using System.Linq;

namespace CALVILIO.POS.Common.Ordering
{
    /// <summary>A payment handed over for a sale: its amount and whether it was paid in cash.</summary>
    public interface IPayment
    {
        decimal Amount { get; }
        bool IsCash { get; }
    }

    public class PaymentCalculator
    {
        /// <summary>
        /// What is paid beyond the amount due goes back as change, but only out of the cash paid:
        /// 50 in cash for 32.40 gives 17.60; 40 by card and 10 in cash for 45 gives 5.
        /// </summary>
        public decimal GetChangeAmount(IEnumerable<IPayment> payments, decimal amountDue)
        {
            var all = payments.ToArray();
            var overpaid = all.Sum(x => x.Amount) - amountDue;
            if (overpaid <= 0m)
                return 0m;
            return Math.Min(overpaid, all.Where(x => x.IsCash).Sum(x => x.Amount));
        }
    }
}
