using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.Common.System;
using CALVILIO.POS.Bus.Reporting.DTOs;
using NBDC = CALVILIO.Common.DBC.Check;

namespace CALVILIO.POS.Server.Services
{
    public class FiscalReportPrintData
    {
        private readonly Dictionary<decimal, string> taxGroups;

        public FiscalReportPrintData(DailyFiscalSummaryReportDTO report, bool printTickets)
        {
            // At least one summary is required, since a report with no days would have no Total to
            // print.
            NBDC.Require(report.Summaries != null && report.Summaries.Length > 0);

            FiscalName = report.FiscalName;
            Cif = report.Cif;
            From = report.From;
            To = report.To;
            PrintTickets = printTickets;

            taxGroups = GetTaxGroupNames(report.Summaries);

            // Days are sorted by business day after grouping, so print order does not depend on
            // the order of the DTOs.
            Days = report.Summaries
                .GroupBy(s => s.BusinessDay)
                .Select(x => Day.From(x.ToList(), vatRate => taxGroups[vatRate]))
                .OrderBy(x => x.BusinessDay)
                .ToArray();
            // The overall Total is built even for a single day; PrintTotal decides whether it is
            // shown.
            Total = Day.SumAll(Days);
        }

        /// <summary>
        /// Obtiene un diccionario calculado con las distintas ratios de impuestos,
        /// ordenadas de menor a mayor, con un nombre de grupo
        /// que indica en orden alfabético que se crearon.
        /// </summary>
        private static Dictionary<decimal, string> GetTaxGroupNames(
           IEnumerable<DailyFiscalSummaryDTO> summaries)
        {
            // Letters are handed out in ascending rate order, so rates 0.04, 0.10 and 0.21 become
            // A, B and C. A 27th distinct rate would empty the queue, and Dequeue would throw.
            var groupNames = new Queue<char>("ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray());

            return summaries
                .Select(x => x.VatRate)
                .Distinct()
                .OrderBy(x => x)
                .ToDictionary(x => x, x => groupNames.Dequeue().ToString());
        }

        public string FiscalName { get; private set; }
        public string Cif { get; private set; }
        public DateTime From { get; private set; }
        public DateTime To { get; private set; }
        public bool PrintTickets { get; private set; }
        public Day[] Days { get; private set; }
        public Day Total { get; private set; }

        /// <summary>
        /// Fecha en la que se imprimió el informe.
        /// </summary>
        public DateTime PrintDate
        {
            // This is evaluated on every read, so two reads may differ by a second.
            get { return SystemTime.NowTruncToSeconds(); }
        }

        /// <summary>
        /// Determina si se debería imprimir el total o no dependiendo
        /// de si sólo hay un día o varios.
        /// Si hay varios días se debería imprimir la sección de total.
        /// </summary>
        public bool PrintTotal
        {
            // With a single day the overall total would repeat that day, so it is printed only for
            // two or more days.
            get { return Days.Length > 1; }
        }

        public class Day
        {
            /// <summary>
            /// Crea un Day a partir de la colección de DTO's.
            /// </summary>
            /// <param name="summaries">Todos los summaries de un día concreto.</param>
            /// <param name="getVatGroup">Función que obtiene la letra asociada a
            /// un tipo de impuesto</param>
            public static Day From(IEnumerable<DailyFiscalSummaryDTO> summaries, Func<decimal, string> getVatGroup)
            {
                // The summaries are enumerated again for each element, so callers pass a
                // materialized list.
                NBDC.Require(
                    summaries.All(x => x.BusinessDay == summaries.First().BusinessDay),
                    "Todos deberían ser del mismo día");

                // Series are ordered by name so every day lists them in the same order.
                var serias = summaries
                    .GroupBy(x => x.Serie)
                    .Select(x => Serie.From(x.ToList(), getVatGroup))
                    .OrderBy(x => x.Name)
                    .ToArray();

                // Per-group totals for the day are summed across its series, so a group that
                // appears in several series yields a single line.
                var taxes = serias
                    .SelectMany(x => x.Taxes)
                    .GroupBy(x => x.Group)
                    .Select(x => TaxAmount.SumGroup(x))
                    .OrderBy(x => x.Group)
                    .ToArray();

                return new Day(
                    summaries.First().BusinessDay,
                    serias,
                    taxes,
                    TaxAmount.SumAll(summaries));
            }

            /// <summary>
            /// Hace la suma de todos los días.
            /// </summary>
            public static Day SumAll(IEnumerable<Day> days)
            {
                var serias = days
                    .SelectMany(x => x.Series)
                    .GroupBy(x => x.Name)
                    .Select(x => Serie.Sum(x))
                    .OrderBy(x => x.Name)
                    .ToArray();

                // The overall per-group totals are built from the summed series. Days are never
                // combined group by group, and the result is the same.
                var taxes = serias
                    .SelectMany(x => x.Taxes)
                    .GroupBy(x => x.Group)
                    .Select(x => TaxAmount.SumGroup(x))
                    .OrderBy(x => x.Group)
                    .ToArray();

                // DateTime.MinValue marks the overall total rather than a real business day. Its
                // total is rebuilt from the per-group amounts, because the DTOs are not kept at
                // this level.
                return new Day(DateTime.MinValue, serias, taxes, TaxAmount.SumAll(taxes));
            }

            /// <summary>
            /// Crea un Day sin calcular a partir de estructuras calculadas.
            /// Se utiliza para poder hacer fácilmente la suma de todos los días.
            /// </summary>
            private Day(DateTime businessDay, Serie[] series, TaxAmount[] taxes, TaxAmount totalTax)
            {
                BusinessDay = businessDay;
                Series = series;
                Taxes = taxes;
                TotalTax = totalTax;
            }

            public DateTime BusinessDay { get; set; }
            public Serie[] Series { get; set; }
            public TaxAmount[] Taxes { get; set; }
            public TaxAmount TotalTax { get; set; }

            /// <summary>
            /// Se imprime el total siempre que haya dos o más series.
            /// </summary>
            public bool PrintTotal
            {
                // With a single series the day's total would repeat that series.
                get { return Series.Length > 1; }
            }

            /// <summary>
            /// Se hace así para adaptarlo a la estructura del informe
            /// </summary>
            public decimal NetAmount
            {
                get { return TotalTax.Net; }
            }
        }

        public class TaxInInvoice
        {
            public static IEnumerable<TaxInInvoice> FromSingleInvoice(
                IEnumerable<DailyFiscalSummaryDTO> oneInvoice,
                Func<decimal, string> getVatGroup)
            {
                NBDC.Require(
                    oneInvoice.All(x => x.Serie == oneInvoice.First().Serie
                        && x.Number == oneInvoice.First().Number),
                    "Todos los summaries deberían ser de la misma factura");

                var taxes = oneInvoice
                    .OrderBy(x => x.VatRate)
                    .Select(x => new TaxInInvoice(
                        x.Serie,
                        x.Number,
                        getVatGroup(x.VatRate),
                        x.GrossAmount,
                        x.TaxAmount,
                        x.NetAmount
                    ));

                var surcharges = oneInvoice
                    .Where(x => x.SurchargeAmount != 0)
                    .Select(x => new TaxInInvoice(
                        x.Serie,
                        x.Number,
                        getVatGroup(x.VatRate) + "R",
                        x.GrossAmount,
                        x.SurchargeAmount,
                        x.NetAmount));

                // VAT entries come before surcharges here, but callers reorder by Number and then
                // Group.
                return taxes.Concat(surcharges);
            }

            private TaxInInvoice(string serie, int number, string group,
                decimal gross, decimal tax, decimal net)
            {
                Serie = serie;
                Number = number;
                Group = group;
                Gross = gross;
                Tax = tax;
                Net = net;
            }

            public string Serie { get; private set; }
            public int Number { get; private set; }
            public string Group { get; private set; }
            public decimal Gross { get; private set; }
            public decimal Tax { get; private set; }
            public decimal Net { get; private set; }
        }

        public class Serie
        {
            /// <summary>
            /// Crea una serie a partir de DTOs calculados.
            /// Hace una comprobación para ver que los summaries sean de un mismo día.
            /// </summary>
            /// <param name="summaries">Todos los summaries de la misma serie y mismo día.</param>
            /// <param name="getVatGroup">Función que dado un tipo de impuesto, devuelve la letra asociada.</param>
            public static Serie From(IEnumerable<DailyFiscalSummaryDTO> summaries, Func<decimal, string> getVatGroup)
            {
                NBDC.Require(summaries.All(x => x.Serie == summaries.First().Serie),
                    "Todos deben ser de la misma serie");

                NBDC.Require(summaries.All(x => x.BusinessDay == summaries.First().BusinessDay),
                    "Todos deben ser del mismo día");

                var taxes = summaries
                    .GroupBy(x => x.VatRate)
                    .SelectMany(sameTax => TaxAmount.FromRate(getVatGroup(sameTax.Key), sameTax))
                    .OrderBy(x => x.Group)
                    .ToArray();

                var taxInInvoice = summaries
                    .GroupBy(x => new {x.Serie, x.Number})
                    .SelectMany(group => TaxInInvoice.FromSingleInvoice(group, getVatGroup))
                    .OrderBy(x => x.Number)
                    .ThenBy(x => x.Group)
                    .ToArray();

                return new Serie(
                    summaries.First().Serie,
                    summaries.Min(x => x.Number),
                    summaries.Max(x => x.Number),
                    summaries.Select(x => x.Number).Distinct().Count(),
                    taxInInvoice,
                    taxes,
                    TaxAmount.SumAll(taxes));
            }

            /// <summary>
            /// Suma todos los elementos de una colección de series.
            /// Realiza una comprobación de que sea de la misma serie.
            /// </summary>
            public static Serie Sum(IEnumerable<Serie> series)
            {
                // Series can only be summed by name. Their invoice ranges may span several days.
                NBDC.Require(
                    series.All(x => x.Name == series.First().Name),
                    "Todos los datos deberían ser de la misma serie (aunque puedan ser de distintos días)");

                var taxes = series
                    .SelectMany(x => x.Taxes)
                    .GroupBy(x => x.Group)
                    .Select(x => TaxAmount.SumGroup(x.ToList()))
                    .OrderBy(x => x.Group)
                    .ToArray();

                return new Serie(
                    series.First().Name,
                    series.Min(x => x.First),
                    series.Max(x => x.Last),
                    series.Sum(x => x.Count),
                    series.SelectMany(x => x.TaxesInInvoice)
                        .OrderBy(x => x.Number)
                        .ThenBy(x => x.Group)
                        .ToArray(),
                    taxes,
                    TaxAmount.SumAll(taxes));
            }

            /// <summary>
            /// Crea un objeto Serie a partir de estructuras calculadas.
            /// Se utiliza para poder sumar de forma sencilla.
            /// </summary>
            private Serie(string name, int first, int last, int count, TaxInInvoice[] taxesInInvoice,
                TaxAmount[] taxes, TaxAmount totalTaxes)
            {
                Name = name;
                First = first;
                Last = last;
                Count = count;
                TaxesInInvoice = taxesInInvoice;
                Taxes = taxes;
                TotalTax = totalTaxes;
            }

            public string Name { get; private set; }
            public int First { get; private set; }
            public int Last { get; private set; }
            public int Count { get; private set; }
            public TaxInInvoice[] TaxesInInvoice { get; private set; }
            public TaxAmount[] Taxes { get; private set; }
            public TaxAmount TotalTax { get; private set; }

            /// <summary>
            /// Se hace así para adaptarlo a la estructura del informe
            /// </summary>
            public decimal NetAmount
            {
                get { return TaxesInInvoice.Sum(x => x.Net); }
            }
        }

        public class TaxAmount
        {
            /// <summary>
            /// Crea un objeto TaxAmount a partir de la suma de cantidades calculada.
            /// </summary>
            public static TaxAmount SumAll(IEnumerable<DailyFiscalSummaryDTO> summaries)
            {
                return new TaxAmount("", 0,
                    summaries.Sum(x => x.GrossAmount),
                    summaries.Sum(x => x.TaxAmount + x.SurchargeAmount),
                    summaries.Sum(x => x.NetAmount));
            }

            public static TaxAmount SumAll(IEnumerable<TaxAmount> taxes)
            {
                // Surcharge entries carry a two-letter group such as "AR", so only single-letter
                // VAT groups add to gross. The same base is not counted twice, while every tax,
                // surcharges included, goes into the total. Example: A has gross 100 and tax 21,
                // AR has gross 100 and tax 5.2; the result is gross 100, tax 26.2, net 126.2.
                var realItems = taxes.Where(x => x.Group.Length < 2);

                return new TaxAmount("", 0,
                    realItems.Sum(x => x.Gross),
                    taxes.Sum(x => x.Tax),
                    realItems.Sum(x => x.Gross) + taxes.Sum(x => x.Tax));
            }

            /// <summary>
            /// Crea un objeto TaxAmount a partir de la suma de cantidades calculada.
            /// </summary>
            /// <param name="taxes">Todos los impuestos que se quiere incluir en el TaxAmount.
            /// Todos los impuestos deben ser del mismo tipo</param>
            public static TaxAmount SumGroup(IEnumerable<TaxAmount> taxes)
            {
                NBDC.Require(
                    taxes.All(x => x.Group == taxes.First().Group),
                    "No se pueden sumar impuestos de distintos grupos");

                return new TaxAmount(
                    taxes.First().Group,
                    taxes.First().Percentage,
                    taxes.Sum(x => x.Gross),
                    taxes.Sum(x => x.Tax),
                    taxes.Sum(x => x.Net));
            }

            public static IEnumerable<TaxAmount> FromRate(string groupName,
                IEnumerable<DailyFiscalSummaryDTO> summaries)
            {
                NBDC.Require(
                    summaries.All(x => x.VatRate == summaries.First().VatRate),
                    "Todos deberían ser del mismo tipo de impuesto");

                // The Require above holds on an empty input, so this check makes an empty group
                // yield nothing instead of failing on First().
                if (summaries.Any())
                {
                    decimal vatRate = summaries.First().VatRate;
                    decimal surchargeRate = summaries.First().SurchargeRate;

                    // VatRate is a fraction, so 0.21 is shown as a percentage of 21.
                    yield return new TaxAmount(
                        groupName,
                        vatRate * 100,
                        summaries.Sum(x => x.GrossAmount),
                        summaries.Sum(x => x.TaxAmount),
                        summaries.Sum(x => x.NetAmount) - summaries.Sum(x => x.SurchargeAmount));

                    var summariesWithSurcharge = summaries.Where(x => x.SurchargeAmount != 0);

                    // A surcharge line is produced only when at least one summary of the rate has
                    // a surcharge. Its gross counts only those summaries.
                    if (summariesWithSurcharge.Any())
                    {
                        yield return new TaxAmount(
                            groupName + "R",
                            surchargeRate * 100,
                            summariesWithSurcharge.Sum(x => x.GrossAmount),
                            summariesWithSurcharge.Sum(x => x.SurchargeAmount),
                            summariesWithSurcharge.Sum(x => x.GrossAmount + x.SurchargeAmount));
                    }
                }
            }

            private TaxAmount(string group, decimal percentage, decimal gross, decimal tax, decimal net)
            {
                // Every TaxAmount, totals included, must satisfy |net| ≥ |gross| ≥ |tax|. Absolute
                // values let credit invoices with negative amounts pass the check.
                NBDC.Require(Math.Abs(net) >= Math.Abs(gross),
                    "El neto absoluto debería ser mayor o igual que el bruto");

                NBDC.Require(Math.Abs(gross) >= Math.Abs(tax),
                    "El bruto absoluto debería ser mayor o igual que el impuesto");

                Group = group;
                Percentage = percentage;
                Gross = gross;
                Tax = tax;
                Net = net;
            }

            public string Group { get; private set; }
            public decimal Percentage { get; private set; }
            public decimal Gross { get; private set; }
            public decimal Tax { get; private set; }
            public decimal Net { get; private set; }
        }
    }
}
