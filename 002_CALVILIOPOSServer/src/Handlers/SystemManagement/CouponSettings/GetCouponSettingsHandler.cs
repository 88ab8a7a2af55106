/*
 * Builds the coupon settings for the client and writes nothing. Every product from the loader is
 * returned as the existing sale formats. The subset whose ids appear in the stored coupon product
 * ids is returned as the coupon sale formats.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Services;
using CALVILIO.Common.Extensions;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.CouponSettings
{
    public class GetCouponSettingsHandler : AutoCommitMessageHandler<GetCouponSettingsRequest>
    {
        private readonly IProductLoader loader;
        private readonly ICouponSettingsDAO dao;

        public GetCouponSettingsHandler(IProductLoader loader, ICouponSettingsDAO dao)
        {
            this.loader = loader;
            this.dao = dao;
        }

        protected override AbstractMessage Process(GetCouponSettingsRequest request)
        {
            var products = loader.FindAll();

            // A product is kept when its Id passes IsIn against the stored coupon ids. For
            // products with ids 1, 2 and 3 and stored ids 2 and 9, only product 2 is kept, and id
            // 9, which has no product, adds nothing. The query runs at ToArray below.
            var couponProducts = products.Where(x => x.Id.IsIn(dao.GetCouponProductIds().ToArray()));

            return new GetCouponSettingsResponse() 
            { 
                Settings = new CouponSettingsDTO() 
                { 
                    ExistingSaleFormats = products, 
                    CouponSaleFormats = couponProducts.ToArray() 
                }
            };
        }
    }
}
