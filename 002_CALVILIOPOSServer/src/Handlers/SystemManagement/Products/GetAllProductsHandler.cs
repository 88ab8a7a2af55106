/*
 * Returns every product through the product loader, read inside a transaction on the current unit
 * of work.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Products
{
    public class GetAllProductsHandler : AbstractMessageHandler<GetAllProductsRequest>
    {
        private readonly IProductLoader loader;
        
        public GetAllProductsHandler(IProductLoader loader)
        {
            this.loader = loader;
        }

        public override Bus.Common.Messages.AbstractMessage Handle(GetAllProductsRequest message)
        {
            using (var t = UnitOfWork.Current.BeginTransaction())
            {
                var result = new GetAllProductsResponse
                {
                    All = loader.FindAll()
                };
                // The transaction is rolled back instead of committed, so nothing done during the
                // load is persisted, yet the loaded result is still returned.
                t.Rollback();
                return result;
            }
        }
    }
}
