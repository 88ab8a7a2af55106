/*
 * Creates or updates a lot from a LotForEditionDTO and records an audit event. GetLot loads the
 * existing lot by id, or builds a new one when the id is 0. It copies the editable fields,
 * resolves the product, removes movements the client no longer lists and adds each listed movement
 * with id 0 as a new one. Process passes the lot to the repository only when it is new. An
 * existing lot is changed in place and is not handed back to the repository.
 */
using System.Linq;
using CALVILIO.Common;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Bus.Warehouse;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Warehouse.Lots
{
  public class SaveLotHandler : AutoCommitMessageHandler<SaveLotRequest>
  {
    private readonly ILotRepository repository;
    private readonly IProductRepository productRepository;
    private readonly IAuditEventDAO audit;

    public SaveLotHandler(ILotRepository repository, IAuditEventDAO audit, IProductRepository productRepository)
    {
      this.repository = repository;
      this.productRepository = productRepository;
      this.audit = audit;
    }

    protected override Bus.Common.Messages.AbstractMessage Process(SaveLotRequest request)
    {
      var lot = GetLot(request.Data);

      // Only a lot whose id is still 0 is added. A loaded lot keeps its id and is just modified.
      if (lot.Id == 0)
      {
        repository.Add(lot);
      }


      audit.Register(Audit.Event(AuditEventType.SavedLot, request)
        .Text(Res.Msg.MSG_LOT_SAVED, Audit.String(lot))
        .Details(Audit.Details(lot)));

      return new SaveLotResponse();
    }

    private Lot GetLot(LotForEditionDTO data)
    {
      var lot = data.Id == 0 ? new Lot() : this.repository.FindById(data.Id);

      lot.Number = data.Number;
      lot.Notes = data.Notes;
      // When the client switches date control off, the stored date is cleared to null and the
      // DTO's date is ignored.
      lot.PackingDate = data.ControlPackingDate ? data.PackingDate : (System.DateTime?)null;
      lot.ExpirationDate = data.ControlExpirationDate ? data.ExpirationDate : (System.DateTime?)null;
      lot.Product = this.productRepository.FindById(data.Product.Id);

      // An existing movement whose id does not appear in the DTO's movement list is removed, so a
      // line deleted on the client deletes that movement.
      lot.GetMovements().Each(m =>
      {
        if (!data.Movements.Any(x => x.Id == m.Id))
        {
          lot.RemoveMovement(m);
        }
      });

      // Only movements with id 0 are new. Listed movements with a nonzero id are kept as they are,
      // and their edited values are not copied back. Every new movement is given the source
      // MovementSource.Sale().
      data.Movements.Where(m => m.Id == 0)
        .Each(m => lot.AddMovement(new LotMovement(m.WarehouseId, MovementSource.Sale(), m.Date, m.QuantityInSaleUnit)));
      
      return lot;
    }
  }
}
