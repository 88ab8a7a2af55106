/*
 * Handles stock change requests: create a blank one, delete, duplicate, edit, and list all.
 * Create, duplicate and edit only return a StockChangeForEditionDTO, and saving is done by
 * SaveStockChangeHandler. Duplicate sets the copy's Id to 0, which makes that save path create a
 * new change instead of loading the source. Create, edit and list run in their own transactions
 * and roll them back after reading. Duplicate commits its transaction. Delete relies on the
 * auto-commit base and writes an audit event.
 */
using System.Linq;
using CALVILIO.Common.System;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Common.Warehouse;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Warehouse.StockChanges
{
    /// <summary>
    /// Produces an unsaved template change rather than storing anything.
    /// </summary>
    public class CreateStockChangeHandler : AbstractMessageHandler<CreateStockChangeRequest>
    {
        readonly IMapper<StockChange, StockChangeForEditionDTO> mapper;

        public CreateStockChangeHandler(IMapper<StockChange, StockChangeForEditionDTO> mapper)
        {
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(CreateStockChangeRequest message)
        {
            using(var tx = UnitOfWork.Current.BeginTransaction())
            {
                // The template is a variation with Warehouse.Null, the current system time and an
                // empty reason. It is only mapped to a DTO and never saved, and the rollback
                // discards the transaction.
                var dto = mapper.Map(StockChange.Variation(Domain.Warehouse.Warehouse.Null, SystemTime.Now(), string.Empty));
                tx.Rollback();

                return new CreateStockChangeResponse { Data = dto };
            }
        }
    }

    public class DeleteStockChangeHandler : AutoCommitMessageHandler<DeleteStockChangeRequest>
    {
        readonly IStockChangeRepository stockChangeRepository;
        readonly IAuditEventDAO auditory;

        public DeleteStockChangeHandler(IStockChangeRepository stockChangeRepository, IAuditEventDAO auditory)
        {
            this.stockChangeRepository = stockChangeRepository;
            this.auditory = auditory;
        }

        /// <summary>
        /// The change is loaded first so that it can be deleted, marked as deleted, and described
        /// in the audit text afterwards.
        /// </summary>
        protected override AbstractMessage Process(DeleteStockChangeRequest message)
        {
            var stockChange = stockChangeRepository.FindById(message.Id);

            stockChangeRepository.Delete(stockChange);
            stockChange.Deleted();

            // Unlike the save audits, this event carries only text and no details.
            auditory.Register(Audit.Event(AuditEventType.StockChangeDeleted, message).Text(Msg.MSG_STOCK_CHANGE_DELETED, Audit.String(stockChange)));

            return new DeleteStockChangeResponse();
        }
    }

    public class DuplicateStockChangeHandler : AbstractMessageHandler<DuplicateStockChangeRequest>
    {
        readonly IStockChangeRepository repository;
        readonly IMapper<StockChange, StockChangeForEditionDTO> mapper;

        public DuplicateStockChangeHandler(IStockChangeRepository repository, IMapper<StockChange, StockChangeForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        /// <summary>
        /// The copy exists only as a DTO. Nothing is stored until the client sends it back through
        /// the save request.
        /// </summary>
        public override AbstractMessage Handle(DuplicateStockChangeRequest message)
        {
            using(var tx = UnitOfWork.Current.BeginTransaction())
            {
                var stockChange = repository.FindById(message.Id);

                var copyDTO = mapper.Map(stockChange);

                // Resetting Id to 0 makes SaveStockChangeHandler treat the copy as a new change.
                copyDTO.Id = 0;
                // The reason is replaced by the localized copy message applied to the original
                // reason.
                copyDTO.Reason = Localize.Text(Msg.MSG_COPY_OF, copyDTO.Reason);

                // This handler commits its read transaction, where the edit handler rolls its own
                // back.
                tx.Commit();

                return new DuplicateStockChangeResponse { Data = copyDTO };
            }
        }
    }

    public class EditStockChangeHandler : AbstractMessageHandler<EditStockChangeRequest>
    {
        readonly IStockChangeRepository repository;
        readonly IMapper<StockChange, StockChangeForEditionDTO> mapper;

        public EditStockChangeHandler(IStockChangeRepository repository, IMapper<StockChange, StockChangeForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(EditStockChangeRequest message)
        {
            using(var tx = UnitOfWork.Current.BeginTransaction())
            {
                // The change is loaded and mapped while the transaction is open. The rollback then
                // discards the transaction, and the DTO is returned.
                var stockChange = repository.FindById(message.Id);
                var dto = mapper.Map(stockChange);
                tx.Rollback();

                return new EditStockChangeResponse { Data = dto };
            }
        }
    }

    public class GetAllStockChangesHandler : AbstractMessageHandler<GetAllStockChangesRequest>
    {
        readonly IStockChangeRepository repository;

        public GetAllStockChangesHandler(IStockChangeRepository repository)
        {
            this.repository = repository;
        }

        public override AbstractMessage Handle(GetAllStockChangesRequest message)
        {
            using(var tx = UnitOfWork.Current.BeginTransaction())
            {
                // The query is deferred: it runs only when it is enumerated, and it projects each
                // change to its list DTO with warehouse names.
                var all = from stockChange in repository.FindAll()
                          select new StockChangeInListDTO
                          {
                              Id = stockChange.Id,
                              Date = stockChange.Date,
                              Reason = stockChange.Reason,
                              FromWarehouse = stockChange.FromWarehouse.Name,
                              ToWarehouse = stockChange.ToWarehouse.Name,
                              Type = stockChange.Type
                          };
                // ToArray forces the query and the projection while the transaction is still open.
                // Without it, enumeration would happen after the rollback and the using block.
                var response = new GetAllStockChangesResponse { All = all.ToArray() };
                tx.Rollback();

                return response;
            }
        }
    }
}
