/*
 * Tests back-office master-data handlers through the in-process Bus, plus one check on the
 * container's wiring and one on schedule validity in memory. Entities are committed first, each in
 * its own unit of work, with names made unique. The database is shared by the whole run, so the
 * tests then act only on ids they created. Set-then-get pairs check that a later set replaces what
 * an earlier one stored.
 */
using System;
using System.Linq;
using CALVILIO.POS.Bus;
using CALVILIO.POS.Bus.Common.Extensions;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Infrastructure.Configuration.Impl;
using CALVILIO.POS.Infrastructure.NHUtils;
using CALVILIO.Stack.Persistence;
using Castle.MicroKernel;
using Castle.Windsor;
using Xunit;

namespace CALVILIO.POS.Server.Tests
{
    /// <summary>The back office's master-data jobs, sent through the server's Bus over the test database.</summary>
    public class SystemManagementTests : IDisposable
    {
        private readonly IBus bus;

        public SystemManagementTests()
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

        /// <summary>
        /// Commits one entity in its own unit of work and returns it with its generated id, ready
        /// to send in requests.
        /// </summary>
        private static T Save<T>(T entity)
        {
            using (UnitOfWork.Start())
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                UnitOfWork.CurrentSession.Save(entity);
                tx.Commit();
                return entity;
            }
        }

        /// <summary>
        /// Eight hex characters from a new Guid make the name unique within the shared database.
        /// </summary>
        private static string Unique(string prefix)
        {
            return prefix + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        [Fact]
        public void Every_master_data_handler_gets_its_dependencies_from_the_container()
        {
            var handlers = IoC.Container.Kernel.GetAssignableHandlers(typeof(object))
                .Where(h => h.ComponentModel.Implementation.Namespace.StartsWith("CALVILIO.POS.Server.Handlers.SystemManagement"))
                .ToArray();

            // More than 100 handlers must match, so a wrong namespace filter cannot pass by
            // matching nothing.
            Assert.True(handlers.Length > 100);
            var kernel = IoC.Container.Kernel;
            // For handlers that are not Valid, collects each constructor dependency type that has
            // no registered component. These are joined and sorted, so a failure names every
            // missing type.
            var missing = handlers.Where(h => h.CurrentState != HandlerState.Valid)
                .SelectMany(h => h.ComponentModel.Constructors.SelectMany(c => c.Dependencies))
                .Select(d => d.TargetItemType).Where(t => t != null && !kernel.HasComponent(t))
                .Select(t => t.FullName).Distinct().OrderBy(x => x);
            Assert.Equal(string.Empty, string.Join("\n", missing));
        }

        [Fact]
        public void SetCouponSettings_replaces_the_coupon_products_that_GetCouponSettings_gives()
        {
            var first = Save(new Product(Unique("Cupón")));
            var second = Save(new Product(Unique("Cupón")));
            Func<int[], SetCouponSettingsRequest> set = ids =>
                {
                    var request = ServerEnvironment.Request<SetCouponSettingsRequest>();
                    request.Settings = new CouponSettingsDTO { CouponSaleFormats = ids.Select(id => new ProductInListDTO { Id = id }).ToArray() };
                    return request;
                };

            ServerEnvironment.Response<SetCouponSettingsResponse>(bus.Process(set(new[] { first.Id, second.Id })));
            // The second call lists only one product, and the result shows it replaced the earlier
            // list rather than adding to it.
            ServerEnvironment.Response<SetCouponSettingsResponse>(bus.Process(set(new[] { second.Id })));
            var settings = ServerEnvironment.Response<GetCouponSettingsResponse>(bus.Process(ServerEnvironment.Request<GetCouponSettingsRequest>())).Settings;

            Assert.Equal(new[] { second.Id }, settings.CouponSaleFormats.Select(x => x.Id).ToArray());
        }

        [Fact]
        public void SavePriceListScheduleTable_stores_the_rows_with_their_date_kinds_and_times()
        {
            var priceList = Save(new PriceList(Unique("Tarifa"), TicketType.Ticket));
            var pos = Save(new Pos(Unique("TPV")) { Group = Save(new PosGroup(Unique("Grupo"))) });
            var request = ServerEnvironment.Request<SavePriceListScheduleTableRequest>();
            request.Schedules = new[]
                {
                    new PriceListScheduleForEditionDTO
                        {
                            DateKind = PriceListScheduleDateKind.DatesBetween, FromDate = new DateTime(2024, 12, 1), ToDate = new DateTime(2024, 12, 24),
                            StartTime = TimeSpan.FromHours(18), EndTime = TimeSpan.FromHours(22),
                            PriceList = new PriceListInListDTO { Id = priceList.Id }, Pos = new PosInListDTO { Id = pos.Id }, Friday = true
                        },
                    new PriceListScheduleForEditionDTO
                        {
                            DateKind = PriceListScheduleDateKind.StartingFromDate, FromDate = new DateTime(2025, 1, 7),
                            PriceList = new PriceListInListDTO { Id = priceList.Id }, Pos = new PosInListDTO { Id = pos.Id }, Monday = true
                        }
                };

            ServerEnvironment.Response<SavePriceListScheduleTableResponse>(bus.Process(request));
            // All schedule rows are read back, and the rows are expected in the order they were
            // saved.
            var rows = ServerEnvironment.Response<GetPriceListScheduleTableResponse>(bus.Process(ServerEnvironment.Request<GetPriceListScheduleTableRequest>())).Schedule.Schedules;

            Assert.Equal(2, rows.Length);
            Assert.Equal(PriceListScheduleDateKind.DatesBetween, rows[0].DateKind);
            Assert.Equal(new DateTime(2024, 12, 24), rows[0].ToDate);
            Assert.Equal(TimeSpan.FromHours(18), rows[0].StartTime);
            Assert.True(rows[0].Friday && !rows[0].Monday);
            Assert.Equal(PriceListScheduleDateKind.StartingFromDate, rows[1].DateKind);
            Assert.Equal(new DateTime(2025, 1, 7), rows[1].FromDate);
            // The second row set no times, so its start time comes back null.
            Assert.Null(rows[1].StartTime);
        }

        [Fact]
        public void A_schedule_is_valid_on_its_days_dates_and_hours_only()
        {
            // The time interval runs from 22:00 to 02:00, across midnight, and the schedule is
            // limited to a date range with Sundays turned off.
            var schedule = new PriceListSchedule(new PriceList("T", TicketType.Ticket), new Pos("P")).SetTimeInterval(TimeSpan.FromHours(22), TimeSpan.FromHours(2));
            schedule.ValidOnlyBetween(new DateTime(2024, 12, 1), new DateTime(2024, 12, 31));
            schedule.Sunday = false;

            // On a Friday inside the range, 23:00 and 01:00 fall in the interval but noon does
            // not.
            Assert.True(schedule.IsValidAt(new DateTime(2024, 12, 6, 23, 0, 0)));
            Assert.True(schedule.IsValidAt(new DateTime(2024, 12, 6, 1, 0, 0)));
            Assert.False(schedule.IsValidAt(new DateTime(2024, 12, 6, 12, 0, 0)));
            // A Sunday is refused even at 23:00, and a Friday after the range end is refused.
            Assert.False(schedule.IsValidAt(new DateTime(2024, 12, 8, 23, 0, 0)));
            Assert.False(schedule.IsValidAt(new DateTime(2025, 1, 3, 23, 0, 0)));

            // After this call a Friday before the given Monday is refused, but a Friday more than
            // a year later is accepted.
            schedule.ValidOnlyOn(new DateTime(2025, 1, 6));
            Assert.False(schedule.IsValidAt(new DateTime(2025, 1, 3, 23, 0, 0)));
            Assert.True(schedule.IsValidAt(new DateTime(2026, 1, 9, 23, 0, 0)));
        }

        [Fact]
        public void SetFamilyProductsDisplayOrder_gives_the_family_products_in_the_order_set_last()
        {
            var family = Save(new Family(Unique("Familia")));
            var products = new[] { "A", "B", "C" }.Select(x => Save(new Product(Unique(x)) { Family = family, Saleable = true })).ToArray();
            Func<Product[], SetFamilyProductsDisplayOrderRequest> set = order =>
                {
                    var request = ServerEnvironment.Request<SetFamilyProductsDisplayOrderRequest>();
                    request.FamilyId = family.Id;
                    request.Products = order.Select(x => new SortableProductDTO { Id = x.Id, TypeName = "Product" }).ToArray();
                    return request;
                };

            ServerEnvironment.Response<SetFamilyProductsDisplayOrderResponse>(bus.Process(set(new[] { products[1], products[0], products[2] })));
            // The second order lists only two of the three products.
            ServerEnvironment.Response<SetFamilyProductsDisplayOrderResponse>(bus.Process(set(new[] { products[2], products[0] })));
            var get = ServerEnvironment.Request<GetFamilyProductsDisplayOrderRequest>();
            get.FamilyId = family.Id;
            var sorted = ServerEnvironment.Response<GetFamilyProductsDisplayOrderResponse>(bus.Process(get)).Products;

            // The listed products come first in the order set last, and the omitted one follows
            // them.
            Assert.Equal(new[] { products[2].Id, products[0].Id, products[1].Id }, sorted.Select(x => x.Id).ToArray());
        }

        [Fact]
        public void DeleteFamily_deletes_the_family_and_leaves_its_products_without_one()
        {
            var family = Save(new Family(Unique("Familia")));
            var product = Save(new Product(Unique("Producto")) { Family = family });
            var request = ServerEnvironment.Request<DeleteFamilyRequest>();
            request.Id = family.Id;

            ServerEnvironment.Response<DeleteFamilyResponse>(bus.Process(request));

            using (UnitOfWork.Start())
            {
                // The product remains but has no family, and the family can still be loaded,
                // marked as deleted.
                Assert.Null(UnitOfWork.CurrentSession.Get<Product>(product.Id).Family);
                Assert.True(UnitOfWork.CurrentSession.Get<Family>(family.Id).IsDeleted);
            }
        }
    }
}
