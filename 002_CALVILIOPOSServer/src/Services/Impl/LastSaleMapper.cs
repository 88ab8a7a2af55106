/*
 * Builds a SaleDTO summary for a saved sales document. An invoice supplies all amounts from its
 * own stored last-payment totals. The other overloads take the net amount from the request's
 * prepay amount, the paid amount as the sum of the request's payments, and the change from a
 * shared PaymentCalculator. Serial numbers go through the injected mapper, except for tickets,
 * which get one built from the ticket id.
 */
using System.Linq;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Ordering;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Mappers;
using SerialNumberDTO = CALVILIO.POS.Bus.Sales.Tickets.DTOs.SerialNumberDTO;

namespace CALVILIO.POS.Server.Services.Impl {
    public class LastSaleMapper : ILastSaleMapper {
        private readonly IMapper<SerialNumber, SerialNumberDTO> serialMapper;
        /// <summary>
        /// One calculator instance per mapper, used by every request-based overload.
        /// </summary>
        private readonly PaymentCalculator calculator = new PaymentCalculator();

        public LastSaleMapper(IMapper<SerialNumber, SerialNumberDTO> serialMapper) {
            this.serialMapper = serialMapper;
        }

        /// <summary>
        /// Reads no request data: net, paid and change all come from the invoice's last-payment
        /// properties.
        /// </summary>
        public SaleDTO Map(Invoice source) {
            return new SaleDTO {
                DocumentId = source.Id,
                NetAmount = source.LastPaymentsAmount,
                PaidAmount = source.LastPaymentsPaidAmount,
                ChangeAmount = source.LastPaymentsChangeAmount,
                SerialNumber = serialMapper.Map(source.SerialNumber)
            };
        }

        /// <summary>
        /// The paid amount is the plain sum of payment amounts, so an empty payment list gives
        /// zero. The change is left to the calculator, given the same payments and prepay amount.
        /// </summary>
        public SaleDTO Map(DeliveryNote note, CreateDeliveryNoteRequest request) {
            return new SaleDTO {
                DocumentId = note.Id,
                NetAmount = request.PrepayAmount,
                PaidAmount = request.Payments.Sum(x => x.Amount),
                ChangeAmount = calculator.GetChangeAmount(request.Payments, request.PrepayAmount),
                SerialNumber = serialMapper.Map(note.SerialNumber)
            };
        }

        public SaleDTO Map(SalesOrder order, CreateSalesOrderRequest request) {
            return new SaleDTO {
                DocumentId = order.Id,
                NetAmount = request.PrepayAmount,
                PaidAmount = request.Payments.Sum(x => x.Amount),
                ChangeAmount = calculator.GetChangeAmount(request.Payments, request.PrepayAmount),
                SerialNumber = serialMapper.Map(order.SerialNumber)
            };
        }

        /// <summary>
        /// Tickets get no mapped serial here. The DTO carries the ticket id as its number and an
        /// empty series name.
        /// </summary>
        public SaleDTO Map(Ticket ticket, AddTicketPaymentsRequest request) {
            return new SaleDTO {
                DocumentId = ticket.Id,
                NetAmount = request.PrepayAmount,
                PaidAmount = request.Payments.Sum(x => x.Amount),
                ChangeAmount = calculator.GetChangeAmount(request.Payments, request.PrepayAmount),
                SerialNumber = new SerialNumberDTO {
                    Number = ticket.Id,
                    SerieName = ""
                }
            };
        }

        /// <summary>
        /// Same computation as the delivery-note creation overload, applied to payments added to an
        /// existing note.
        /// </summary>
        public SaleDTO Map(DeliveryNote note, AddDeliveryNotePaymentsRequest request) {
            return new SaleDTO {
                DocumentId = note.Id,
                NetAmount = request.PrepayAmount,
                PaidAmount = request.Payments.Sum(x => x.Amount),
                ChangeAmount = calculator.GetChangeAmount(request.Payments, request.PrepayAmount),
                SerialNumber = serialMapper.Map(note.SerialNumber)
            };
        }

        public SaleDTO Map(SalesOrder order, AddSalesOrderPaymentsRequest request) {
            return new SaleDTO {
                DocumentId = order.Id,
                NetAmount = request.PrepayAmount,
                PaidAmount = request.Payments.Sum(x => x.Amount),
                ChangeAmount = calculator.GetChangeAmount(request.Payments, request.PrepayAmount),
                SerialNumber = serialMapper.Map(order.SerialNumber)
            };
        }
    }
}
