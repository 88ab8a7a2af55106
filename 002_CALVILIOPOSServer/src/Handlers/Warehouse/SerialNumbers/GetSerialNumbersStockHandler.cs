/*
 * Returns the serial-number stock reported by the serial number search service as an array in a
 * GetSerialNumbersStockResponse. The request carries no filter and none is applied here.
 */
using System.Linq;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Warehouse.SerialNumbers
{
  public class GetSerialNumbersStockHandler : AutoCommitMessageHandler<GetSerialNumbersStockRequest>
  {
    private readonly ISerialNumberSearchService service;

    public GetSerialNumbersStockHandler(ISerialNumberSearchService service)
    {
      this.service = service;
    }

    protected override Bus.Common.Messages.AbstractMessage Process(GetSerialNumbersStockRequest request)
    {
      var response = new GetSerialNumbersStockResponse
      {
        SerialNumbers = service.GetSerialNumbersStock().ToArray()
      };

      return response;
    }
  }
}
