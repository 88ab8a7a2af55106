/*
 * Answers which purchase orders are still undelivered for the supplier and warehouse of an
 * incoming delivery note being edited. The note DTO is mapped to an IncomingDeliveryNote, then
 * saved and flushed in a transaction on the current session. The order repository is then queried
 * with the note's supplier and warehouse, and each order it returns is mapped to a delivery DTO.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;
using System.Linq;

namespace CALVILIO.POS.Server.Handlers.Warehouse.PurchaseOrders
{
    public class GetUndeliveredPurchaseOrdersByIncomingDeliveryNoteHandler : AbstractMessageHandler<GetUndeliveredPurchaseOrdersByIncomingDeliveryNoteRequest>
    {
        private readonly IIncomingDeliveryNoteRepository noteRepository;
        private readonly IPurchaseOrderRepository orderRepository;
        private readonly IMapper<Bus.Warehouse.DTOs.IncomingDeliveryNoteForEditionDTO, IncomingDeliveryNote> noteMapper;
        private readonly IMapper<PurchaseOrder, Bus.Warehouse.DTOs.PurchaseOrderForDeliveryDTO> orderMapper;

        public GetUndeliveredPurchaseOrdersByIncomingDeliveryNoteHandler(
            IIncomingDeliveryNoteRepository noteRepository,
            IPurchaseOrderRepository orderRepository,
            IMapper<Bus.Warehouse.DTOs.IncomingDeliveryNoteForEditionDTO, IncomingDeliveryNote> noteMapper,
            IMapper<PurchaseOrder, Bus.Warehouse.DTOs.PurchaseOrderForDeliveryDTO> orderMapper)
        {
            this.noteRepository = noteRepository;
            this.orderRepository = orderRepository;
            this.noteMapper = noteMapper;
            this.orderMapper = orderMapper;
        }

        public override AbstractMessage Handle(GetUndeliveredPurchaseOrdersByIncomingDeliveryNoteRequest message)
        {
            using (var tx = UnitOfWork.CurrentSession.BeginTransaction())
            {
                var note = noteMapper.Map(message.Note);

                noteRepository.Save(note);
                // The flush writes the note to the database before the order query runs on the
                // same session.
                UnitOfWork.CurrentSession.Flush();

                // Supplier and Warehouse are taken from the mapped note, not straight from the
                // request DTO.
                var orders = orderRepository.FindUndeliveredOrdersBy(note.Supplier, note.Warehouse);

                // ToArray maps every order while the transaction is still open, not lazily after
                // the using block has ended.
                return new GetUndeliveredPurchaseOrdersByIncomingDeliveryNoteResponse { Orders = orders.Select(orderMapper.Map).ToArray() };
            }
        }
    }
}
