/*
 * Returns the document series a sale may use, as SerieDTOs. Process overrides the
 * AutoCommitMessageHandler base, so no transaction is opened here. It keeps only series whose
 * training flag equals the request's mode and whose document type is one of the four listed.
 */
using System.Linq;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class GetSeriesHandler : AutoCommitMessageHandler<Bus.Sales.Restaurant.Messages.GetSeriesRequest>
    {
        private readonly Domain.Repositories.ISerieRepository repository;
        private readonly Mappers.IMapper<Domain.Restaurant.Serie, Bus.Sales.Restaurant.DTOs.SerieDTO> mapper;

        public GetSeriesHandler(Domain.Repositories.ISerieRepository repository, Mappers.IMapper<Domain.Restaurant.Serie, Bus.Sales.Restaurant.DTOs.SerieDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(Bus.Sales.Restaurant.Messages.GetSeriesRequest request)
        {
            // Both filters must pass: a training Invoice series is returned only when
            // IsTrainingMode is true, and a series of any unlisted document type is never
            // returned.
            var series = repository.FindAll()
                .Where(x => x.IsForTraining == request.IsTrainingMode)
                .Where(x => x.DocumentType.IsIn(CALVILIO.POS.Common.Documents.DocumentType.Invoice, CALVILIO.POS.Common.Documents.DocumentType.TicketShortened, CALVILIO.POS.Common.Documents.DocumentType.Ticket, CALVILIO.POS.Common.Documents.DocumentType.RefundInvoice))
                .Select(x => mapper.Map(x))
                .ToArray();

            return new Bus.Sales.Restaurant.Messages.GetSeriesResponse { Series = series };
        }
    }
}
