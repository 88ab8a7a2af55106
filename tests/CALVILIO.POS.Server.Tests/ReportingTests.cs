/*
 * Checks the global sales report against invoices and a refund committed for a fresh point-of-sale
 * group. The request then goes through the in-process Bus. Filtering on that group's id keeps rows
 * left by other tests in the shared database out of the totals. The expected figures show that the
 * report's gross is the tax-exclusive base and its net includes VAT.
 */
using System;
using System.Linq;
using CALVILIO.POS.Bus;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Infrastructure.Configuration.Impl;
using CALVILIO.POS.Infrastructure.NHUtils;
using CALVILIO.Stack.Persistence;
using Castle.Windsor;
using Xunit;

namespace CALVILIO.POS.Server.Tests
{
    /// <summary>Sales reports sent through the server's Bus over invoices stored in the test database.</summary>
    public class ReportingTests : IDisposable
    {
        private readonly IBus bus;

        public ReportingTests()
        {
            ServerEnvironment.Prepare();
            ServerEnvironment.EnsureSchema();
            IoC.InitializeFromTest(new WindsorContainer(), new HibernateSettingsStore().Load().ToNHibernateConfiguration());
            bus = IoC.Resolve<IBus>();
        }

        public void Dispose()
        {
            if (IoC.Container != null)
                IoC.Dispose();
        }

        [Fact]
        public void GetGlobalSalesReport_totals_the_days_invoices_of_the_pos_group_with_refunds_negative()
        {
            int groupId;
            using (UnitOfWork.Start())
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                var session = UnitOfWork.CurrentSession;
                // A company row is added only when none exists, since every test in the run shares
                // one database.
                if (!session.Query<Company>().Any())
                    session.Save(new Company(1, "B00000000", "Empresa", "Empresa", "", "", "", new Address("", "", "", "")));
                // The tag makes the group, point of sale, price list and invoice series unique to
                // this run of the test.
                var tag = Guid.NewGuid().ToString("N").Substring(0, 6);
                var group = new PosGroup("Grupo " + tag);
                var pos = new Pos("TPV " + tag) { Group = group };
                var user = new User("Cajero");
                var priceList = new PriceList("General " + tag, TicketType.Ticket);
                session.Save(group);
                session.Save(pos);
                session.Save(user);
                session.Save(priceList);
                var number = 0;
                // The invoice and refund factories share the number counter, so each document gets
                // the next serial in the tagged series and none repeat.
                Func<DocumentType, CreateInvoiceParams> invoice = type =>
                    new CreateInvoiceParams(type, () => new SerialNumber("R" + tag, ++number), DateTime.Today, pos, user, new CollectAmount[0])
                        .SaveUsing(x => session.Save(x));
                Func<SoldProduct, decimal, Ticket> ticket = (product, quantity) =>
                {
                    var t = new Ticket(pos, user, DateTime.Today, priceList);
                    t.AddLine(0, 0, product, quantity, null, false);
                    session.Save(t);
                    return t;
                };
                // Wine at 1.21 with 21% VAT is a base of 1.00 plus 0.21 tax; the menu at 11 with
                // 10% is a base of 10.00 plus 1.00 tax.
                var wine = new SoldProduct(1, "Vino", 1.21m, 1, 0.21m, 0m, new ProductAttributes());
                var menu = new SoldProduct(2, "Menú", 11m, 2, 0.10m, 0m, new ProductAttributes());
                Invoice.Create(invoice(DocumentType.Ticket), ticket(wine, 2));
                Invoice.Create(invoice(DocumentType.Ticket), ticket(menu, 1));
                var refunded = ticket(menu, 1);
                Invoice.Create(invoice(DocumentType.Ticket), refunded);
                // The refund reverses the third ticket, giving a fourth document with negative
                // amounts.
                Invoice.Refund(new CreateRefundParams(DocumentType.BasicRefund, () => new SerialNumber("R" + tag, ++number), DateTime.Today, pos, user,
                    new CollectAmount[0]).SaveUsing(x => session.Save(x)), refunded);
                tx.Commit();
                groupId = group.Id;
            }

            var request = ServerEnvironment.Request<GetGlobalSalesReportRequest>();
            request.From = DateTime.Today;
            request.To = DateTime.Today;
            request.PosGroupsIds = new[] { groupId };
            request.InvoiceProfile = InvoiceProfile.None;
            var report = ServerEnvironment.Response<GetGlobalSalesReportResponse>(bus.Process(request)).Report;

            // There are four documents: three invoices and the refund. Base: 2.00 + 10 + 10 − 10 =
            // 12.00. With VAT: 2.42 + 11 + 11 − 11 = 13.42. Only the refund row is negative, with
            // a base of −10.
            Assert.Equal(4, report.NumberOfTickets);
            Assert.Equal(12.00m, report.TotalGrossAmount);
            Assert.Equal(13.42m, report.TotalNetAmount);
            Assert.Equal(new[] { -10m }, report.Sales.Where(x => x.NetAmount < 0).Select(x => x.GrossAmount));
            var vat = report.VatSales.OrderBy(x => x.VatRate).ToArray();
            // Per rate: 10% tax is 1.00 + 1.00 − 1.00 = 1.00, and 21% tax is 2 × 0.21 = 0.42.
            Assert.Equal(new[] { 0.10m, 0.21m }, vat.Select(x => x.VatRate));
            Assert.Equal(new[] { 1.00m, 0.42m }, vat.Select(x => x.TaxAmount));
        }
    }
}
