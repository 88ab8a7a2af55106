/*
 * Looks up an invoice by id and returns it mapped to an InvoiceDTO, or a new empty InvoiceDTO when
 * the lookup yields nothing.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Common;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
	public class GetInvoiceByIdHandler : AutoCommitMessageHandler<GetInvoiceByIdRequest>
	{
		private readonly IInvoiceRepository repository;
		private readonly IMapper<Domain.Documents.Invoice, InvoiceDTO> mapper;

		public GetInvoiceByIdHandler(IInvoiceRepository repository, IMapper<Domain.Documents.Invoice, InvoiceDTO> mapper)
		{
			this.repository = repository;
			this.mapper = mapper;
		}

	    protected override AbstractMessage Process(GetInvoiceByIdRequest request)
	    {
	        // The Maybe chain maps the invoice only when one is found and otherwise falls back to
	        // the new InvoiceDTO. That fallback is constructed on every call because it is passed
	        // as an argument.
	        return new GetInvoiceByIdResponse
	        {
	            Invoice = repository.FindById(request.InvoiceId).ToMaybe().Convert(x=> mapper.Map(x)).GetValueOr(new InvoiceDTO())
	        };
	    }
	}
}
