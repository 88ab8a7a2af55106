/*
 * Creates or updates a series from an edition DTO and audits the change. GetSerie picks a new or
 * stored entity by Id and copies the DTO fields onto it. Process then passes that entity to the
 * repository's Add and registers an audit event built from the request DTO.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Series
{
    public class SaveSerieHandler : AutoCommitMessageHandler<SaveSerieRequest>
    {
        private readonly IAuditEventDAO auditory;
        private readonly Domain.Repositories.ISerieRepository repository;

        public SaveSerieHandler(IAuditEventDAO auditory, Domain.Repositories.ISerieRepository repository)
        {
            this.auditory = auditory;
            this.repository = repository;
        }

        protected override AbstractMessage Process(SaveSerieRequest request)
        {
            var serie = GetSerie(request.Data);

            repository.Add(serie);

            auditory.Register(Services.Audit.Event(Bus.Security.DTOs.AuditEventType.SerieSave, request)
                .Text(POS.Common.Localization.Res.Msg.MSG_SERIE_SAVED, Services.Audit.String(request.Data))
                .Details(Services.Audit.Details(request.Data)));

            return new SaveSerieResponse();
        }

        private Serie GetSerie(Bus.SystemManagement.DTOs.SerieForEditionDTO dto)
        {
            // Id 0 builds a new Invoice-type series. Its Name and DocumentType are still
            // overwritten below, so the DTO values win for both new and stored series.
            var serie = dto.Id == 0
                                        ? new Serie(POS.Common.Documents.DocumentType.Invoice, dto.Name)
                                        : repository.FindById(dto.Id);

            serie.Name = dto.Name;

            serie.DocumentType = dto.DocumentType;
            // The DTO holds the next number to issue, while the entity stores the last one used:
            // NewNextNumber 1 gives LastNumber 0, and NewNextNumber 150 gives 149.
            serie.LastNumber = dto.NewNextNumber - 1;

            return serie;
        }
    }
}
