/*
 * Produces an editable copy of an existing scale counter without persisting anything. It maps the
 * stored counter to a DTO, clears the Id so a later save creates a new counter, and prefixes the
 * name with the localized copy text. It manages its own transaction instead of using the
 * auto-commit base.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.ScaleSystem;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.ScaleCounters
{
    public class DuplicateScaleCounterHandler : AbstractMessageHandler<DuplicateScaleCounterRequest>
    {
        private readonly IScaleCounterRepository repository;
        private readonly IMapper<ScaleCounter, ScaleCounterForEditionDTO> mapper;

        public DuplicateScaleCounterHandler(IScaleCounterRepository repository, IMapper<ScaleCounter, ScaleCounterForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(DuplicateScaleCounterRequest message)
        {
            // The handler derives directly from AbstractMessageHandler and overrides Handle, so it
            // opens the current unit of work's transaction itself around the read.
            using (var transaction = UnitOfWork.Current.BeginTransaction())
            {
                var scaleCounter = repository.FindById(message.Id);
                var dto = mapper.Map( scaleCounter );
                // SaveScaleCounterHandler treats Id 0 as a new counter, so saving this DTO inserts
                // a copy rather than overwriting the source.
                dto.Id = 0;
                dto.Name = Localize.Text(Msg.MSG_COPY_OF, dto.Name);
                // Rolling back discards anything tracked during the read, leaving the source
                // counter unchanged. The DTO is already built, so the response is unaffected.
                transaction.Rollback();
                
                return new DuplicateScaleCounterResponse
                {
                    Data = dto,
                };
            }
        }
        
    }
}
