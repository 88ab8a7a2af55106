/*
 * Answers a SearchLotsRequest by passing its number pattern and product id to the lot search
 * service and returning the matching lots as an array in a SearchLotsResponse. How the pattern
 * matches is left to the service.
 */
using System.Linq;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Warehouse.Lots
{
  public class SearchLotsHandler : AutoCommitMessageHandler<SearchLotsRequest>
  {
    private readonly ILotSearchService service;

    public SearchLotsHandler(ILotSearchService service)
    {
      this.service = service;
    }

    protected override Bus.Common.Messages.AbstractMessage Process(SearchLotsRequest request)
    {
      var response = new SearchLotsResponse
      {
        Lots = service.SearchBy(request.NumberPattern, request.ProductId).ToArray()
      };

      return response;
    }
  }
}
