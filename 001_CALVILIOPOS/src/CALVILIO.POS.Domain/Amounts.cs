/*
 * Splits a document's amounts by VAT rate: each TaxAmount rounds its VAT and surcharge to cents
 * from its base, and DocumentAmount sums those parts. DocumentAmount.From groups lines by their
 * rate pair and, when line totals include tax, backs out the base before the tax is recomputed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CALVILIO.POS.Domain.Documents
{
    // One VAT rate's part of a document: Gross is the taxable base, Net what is paid (base + VAT + surcharge).
    public class TaxAmount
    {
        public TaxAmount(decimal vatRate, decimal surchargeRate, decimal gross)
        {
            VatRate = vatRate;
            SurchargeRate = surchargeRate;
            Gross = gross;
            // Each part is rounded to two decimals, halves away from zero: a base of 10.05 at 0.21
            // gives 2.1105, so 2.11.
            Tax = Math.Round(gross * vatRate, 2, MidpointRounding.AwayFromZero);
            Surcharge = Math.Round(gross * surchargeRate, 2, MidpointRounding.AwayFromZero);
        }

        public decimal VatRate { get; private set; }
        public decimal SurchargeRate { get; private set; }
        public decimal Gross { get; private set; }
        public decimal Tax { get; private set; }
        public decimal Surcharge { get; private set; }

        public decimal Net
        {
            get { return Gross + Tax + Surcharge; }
        }
    }

    public class DocumentAmount
    {
        public static readonly DocumentAmount Zero = new DocumentAmount(new TaxAmount[0]);

        public DocumentAmount(IEnumerable<TaxAmount> taxes)
        {
            // ToArray runs the grouping query once, so later sums read a fixed list.
            Taxes = taxes.ToArray();
        }

        public TaxAmount[] Taxes { get; private set; }

        public IEnumerable<TaxAmount> NonZeroTaxes
        {
            get { return Taxes.Where(t => t.Gross != 0); }
        }

        public decimal Gross { get { return Taxes.Sum(t => t.Gross); } }
        public decimal Tax { get { return Taxes.Sum(t => t.Tax); } }
        public decimal Surcharge { get { return Taxes.Sum(t => t.Surcharge); } }
        public decimal Net { get { return Gross + Tax + Surcharge; } }
        public decimal Total { get { return Net; } }

        // Lines are grouped by VAT; withTax says whether the line totals already include VAT and surcharge.
        public static DocumentAmount From<T>(IEnumerable<T> lines, Func<T, decimal> total, Func<T, decimal> vatRate,
            Func<T, decimal> surchargeRate, bool withTax)
        {
            var taxes = lines.GroupBy(l => new { Vat = vatRate(l), Surcharge = surchargeRate(l) })
                .Select(g =>
                {
                    var sum = g.Sum(total);
                    // The base is rounded first and the tax recomputed from it, so Net can miss
                    // the lines' sum by a cent: 10 at 0.21 gives a base of 8.26, tax 1.73, Net
                    // 9.99.
                    var gross = withTax ? Math.Round(sum / (1 + g.Key.Vat + g.Key.Surcharge), 2, MidpointRounding.AwayFromZero) : sum;
                    return new TaxAmount(g.Key.Vat, g.Key.Surcharge, gross);
                });
            return new DocumentAmount(taxes);
        }
    }
}
