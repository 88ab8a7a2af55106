/*
 * Deletes the series with the requested Id from its repository and writes an audit event naming
 * it.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Series
{
    public class DeleteSerieHandler:AutoCommitMessageHandler<DeleteSerieRequest>
    {
        private readonly Domain.Repositories.ISerieRepository repository;
        private readonly Services.IAuditEventDAO auditory;

        public DeleteSerieHandler(Domain.Repositories.ISerieRepository repository, Services.IAuditEventDAO auditory)
        {
            this.repository = repository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(DeleteSerieRequest request)
        {
            var serie = repository.FindById(request.Id);
            
            repository.Delete(serie);

            // serie.Name is read from the entity loaded before the delete, so the audit text keeps
            // the name of the removed series.
            auditory.Register(Services.Audit.Event(Bus.Security.DTOs.AuditEventType.SerieDelete, request)
                .Text(POS.Common.Localization.Res.Msg.MSG_SERIE_DELETED, serie.Name));
            return new  DeleteSerieResponse();
        }
    }
}
