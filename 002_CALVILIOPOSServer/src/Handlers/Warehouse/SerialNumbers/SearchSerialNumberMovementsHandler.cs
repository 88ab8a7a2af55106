/*
 * Answers a SearchSerialNumberMovementsRequest by passing its serial number and product id to the
 * serial number search service and returning the matching movements as an array. The matching
 * rules belong to the service.
 */
using System.Linq;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Warehouse.SerialNumbers
{
  public class SearchSerialNumberMovementsHandler : AutoCommitMessageHandler<SearchSerialNumberMovementsRequest>
  {
    private readonly ISerialNumberSearchService service;

    public SearchSerialNumberMovementsHandler(ISerialNumberSearchService service)
    {
      this.service = service;
    }

    protected override Bus.Common.Messages.AbstractMessage Process(SearchSerialNumberMovementsRequest request)
    {
      var response = new SearchSerialNumberMovementsResponse
      {
        Movements = service.SearchBy(request.SerialNumber, request.ProductId).ToArray()
      };

      return response;
    }
  }
}
