/*
 * Turns an open ticket into a sales order. It resolves the order's serial number, maps the
 * payments and delivery data, and gathers the point of sale, its warehouse and the user into
 * SalesOrderParams. SalesOrder.Create then builds the order from those parameters and the ticket.
 * The new order is added to its repository and audited with its serial number, customer and net
 * amount paid. The response is the last sale built from the order's ticket.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class CreateSalesOrderHandler : AutoCommitMessageHandler<CreateSalesOrderRequest>
    {
        private readonly ITicketRepository ticketRepository;
        private readonly IUserRepository userRepository;
        private readonly IPosRepository posRepository;
        private readonly IMapper<PaymentDTO[], CollectAmount[]> paymentsMapper;
        private readonly ISalesOrderRepository salesOrderRepository;
        private readonly IAuditEventDAO auditory;
        private readonly ISystemSettingsDAO systemSettingsDAO;
        private readonly ILastSaleMapper saleMapper;

        public CreateSalesOrderHandler(ITicketRepository ticketRepository, IUserRepository userRepository,
                                       IPosRepository posRepository, ISalesOrderRepository salesOrderRepository,
                                       IMapper<PaymentDTO[], CollectAmount[]> paymentsMapper, IAuditEventDAO auditory,
                                       ISystemSettingsDAO systemSettingsDAO, ILastSaleMapper saleMapper)
        {
            this.ticketRepository     = ticketRepository;
            this.auditory             = auditory;
            this.systemSettingsDAO    = systemSettingsDAO;
            this.saleMapper           = saleMapper;
            this.paymentsMapper       = paymentsMapper;
            this.salesOrderRepository = salesOrderRepository;
            this.posRepository        = posRepository;
            this.userRepository       = userRepository;
        }

        protected override AbstractMessage Process(CreateSalesOrderRequest request)
        {
            var ticket 	       = ticketRepository.GetForModification(request.TicketId);
            var systemSettings = systemSettingsDAO.Load();

            // A serial number sent by the client is used as is. When none is sent, the next number
            // is generated from the sales order serie that the system settings return for the
            // request's training mode.
            var serialNumber = request.SerialNumber == null ?
                    systemSettings.GetSalesOrderSerie(request.IsTrainingMode).GenerateSerialNumber() :
                    new SerialNumber(request.SerialNumber.SerieName, request.SerialNumber.Number);
            
            // Payment DTOs are mapped to domain collect amounts, while the audit below still sums
            // the original request payments.
            var payments = paymentsMapper.Map(request.Payments);
            var pointOfSale = posRepository.FindById(request.PosId);
            var user = userRepository.FindById(request.UserId);
            // The order's warehouse is always the warehouse of the point of sale looked up by
            // PosId.
            var warehouse = pointOfSale.Warehouse;
            var delivery = request.Delivery.MapToDomain();

            var parameters = new SalesOrderParams
            {
                IsTrainingMode = request.IsTrainingMode,
                Pos = pointOfSale,
                User = user,
                Warehouse = warehouse,
                Payments = payments,
                SerialNumber = serialNumber,
                DeliveryDate = request.DeliveryDate,
                Date = request.Date,
                Notes = request.Notes,
                Delivery = delivery,
            };

            // The customer CIF is updated for the requested invoice type before the order is
            // created, so SalesOrder.Create works with the updated customer.
            ticket.UpdateCustomerCifIfNeeded(request.InvoiceType, ticketRepository.CustomerRepository);
                    
            var newSalesOrder = SalesOrder.Create(parameters, ticket);

            salesOrderRepository.Add(newSalesOrder);

            // The audited amount is the net money kept: total PaidAmount minus total ChangeAmount
            // over the request payments. For example, payments of 50 and 20 with 5 given back as
            // change give 65.
            auditory.Register(Audit.Event(AuditEventType.Sell_CreateSalesOrder, request, ticket.Id)
                                .Text(Res.Msg.MSG_CREATE_SALES_ORDER, newSalesOrder.SerialNumber,
                                                                      Audit.String(ticket.Customer),
                                                                      request.Payments.Sum(x => x.PaidAmount) - request.Payments.Sum(x => x.ChangeAmount))
                                .Details(Audit.Details(newSalesOrder)));

            // The response maps the order's Ticket, not the order itself, through the last-sale
            // mapper.
            return new CreateSalesOrderResponse { Sale = saleMapper.Map(newSalesOrder.Ticket) };
        }
    }
}
