/*
 * Answers a FindLotsByExactNumberRequest by passing its number and product id to the lot search
 * service and returning the matches as an array in a FindLotsByExactNumberResponse.
 */
using System.Linq;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Warehouse.Lots
{
  public class FindLotsByExactNumberHandler : AutoCommitMessageHandler<FindLotsByExactNumberRequest>
  {
    private readonly ILotSearchService service;

    public FindLotsByExactNumberHandler(ILotSearchService service)
    {
      this.service = service;
    }

    protected override Bus.Common.Messages.AbstractMessage Process(FindLotsByExactNumberRequest request)
    {
      // ToArray enumerates the service's result here, so the response holds a fixed array rather
      // than a lazy sequence.
      var response = new FindLotsByExactNumberResponse
      {
        Lots = service.FindByExactNumber(request.Number, request.ProductId).ToArray()
      };

      return response;
    }
  }
}
