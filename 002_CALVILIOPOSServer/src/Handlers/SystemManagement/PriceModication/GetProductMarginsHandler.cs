/*
 * Returns the per-product margins of one price list. Process passes the requested price list Id to
 * the product loader and sends back its result unchanged as Margins, so all the computing is done
 * by the loader.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PriceModication
{
    public class GetProductMarginsHandler : AutoCommitMessageHandler<GetProductMarginsRequest>
    {
        private readonly IProductLoader productLoader;

        public GetProductMarginsHandler(IProductLoader productLoader)
        {
            this.productLoader = productLoader;
        }

        #region Overrides of AbstractMessageHandler<GetProductMargins>

        protected override AbstractMessage Process(GetProductMarginsRequest request)
        {
            var productMargins = productLoader.GetProductMarginsByPriceList(request.PriceListId);

            return new GetProductMarginsResponse {Margins = productMargins};
        }

        #endregion
    }
}
