using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Domain.Services;
using CALVILIO.Stack.Persistence;
using NHibernate.Linq;

namespace CALVILIO.POS.Persistence.Services.Impl
{
    /// <summary>A product (sale format) marked as sold with coupons; one row per product (Mappings/Coupons.hbm.xml).</summary>
    public class CouponProduct
    {
        public virtual int ProductId { get; set; }
    }

    /// <summary>The set of products sold with coupons; setting it replaces the whole set.</summary>
    public class NHCouponSettingsDAO : ICouponSettingsDAO
    {
        public IEnumerable<int> GetCouponProductIds()
        {
            return UnitOfWork.CurrentSession.Query<CouponProduct>().Select(x => x.ProductId).ToList();
        }

        public void SetCouponProducts(int[] productIds)
        {
            var session = UnitOfWork.CurrentSession;
            var wanted = new HashSet<int>(productIds);
            var stored = session.Query<CouponProduct>().ToList();
            foreach (var row in stored.Where(x => !wanted.Contains(x.ProductId)))
                session.Delete(row);
            foreach (var id in wanted.Except(stored.Select(x => x.ProductId)))
                session.Save(new CouponProduct { ProductId = id });
        }
    }
}
