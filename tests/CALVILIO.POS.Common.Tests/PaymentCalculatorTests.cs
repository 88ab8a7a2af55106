/*
 * PaymentCalculator computes change as the amount overpaid on the total, but never more than the
 * cash among the payments.
 */
using CALVILIO.POS.Common.Ordering;
using Xunit;

namespace CALVILIO.POS.Common.Tests
{
    public class PaymentCalculatorTests
    {
        private class Payment : IPayment
        {
            public Payment(decimal amount, bool isCash)
            {
                Amount = amount;
                IsCash = isCash;
            }

            public decimal Amount { get; private set; }
            public bool IsCash { get; private set; }
        }

        [Fact]
        public void Change_is_what_is_overpaid_but_never_more_than_the_cash_handed_over()
        {
            var calculator = new PaymentCalculator();

            // 50 cash on 32.40 overpays by 17.60, all of it cash.
            Assert.Equal(17.60m, calculator.GetChangeAmount(new[] { new Payment(50m, true) }, 32.40m));
            // 40 + 10 on 45 overpays by 5, and the 10 of cash covers it.
            Assert.Equal(5m, calculator.GetChangeAmount(new[] { new Payment(40m, false), new Payment(10m, true) }, 45m));
            // 60 on 45 overpays by 15, but none of it is cash, so no change.
            Assert.Equal(0m, calculator.GetChangeAmount(new[] { new Payment(60m, false) }, 45m));
            // 20 on 45 is short, so no change.
            Assert.Equal(0m, calculator.GetChangeAmount(new[] { new Payment(20m, true) }, 45m));
        }
    }
}
