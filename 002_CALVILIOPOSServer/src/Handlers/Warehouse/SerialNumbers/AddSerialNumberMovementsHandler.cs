/*
 * Stores manual serial-number stock corrections and audits them. Each requested movement becomes a
 * SerialNumberMovement with the source SerialNumberFix. All of them are added in one AddRange
 * call, and a single audit event is registered when there is at least one.
 */
using System.Linq;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Warehouse.SerialNumbers
{
  public class AddSerialNumberMovementsHandler : AutoCommitMessageHandler<AddSerialNumberMovementsRequest>
  {
    private readonly ISerialNumberMovementDAO dao;
    private readonly IAuditEventDAO audit;

    public AddSerialNumberMovementsHandler(ISerialNumberMovementDAO dao, IAuditEventDAO audit)
    {
      this.dao = dao;
      this.audit = audit;
    }

    protected override Bus.Common.Messages.AbstractMessage Process(AddSerialNumberMovementsRequest request)
    {
      var stockChanges = request.Movements.Select(x => new SerialNumberMovement(x.WarehouseId, x.Date,
        MovementSource.SerialNumberFix(), MovementProduct.From(x.ProductId, x.ProductName),
        x.SerialNumber, x.Quantity)).ToArray();

      this.dao.AddRange(stockChanges);

      // An empty request still calls AddRange with an empty array but writes no audit event. The
      // audit text names only the first movement's product, while the details cover every
      // movement.
      if (request.Movements.Any())
      {
        audit.Register(Audit.Event(AuditEventType.FixedSerialNumbersStock, request)
          .Text(Res.Msg.MSG_SERIAL_NUMBER_STOCK_FIXED, request.Movements.First().ProductName)
          .Details(Audit.Details(stockChanges)));
      }

      return new AddSerialNumberMovementsResponse();
    }
  }
}
