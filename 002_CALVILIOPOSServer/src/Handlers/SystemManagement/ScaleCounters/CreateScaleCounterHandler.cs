/*
 * Returns an editable DTO for a new, unsaved scale counter by mapping a freshly constructed
 * ScaleCounter, so the client gets the entity's defaults without any repository access.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.ScaleSystem;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.ScaleCounters
{
    public class CreateScaleCounterHandler : AutoCommitMessageHandler<CreateScaleCounterRequest>
    {
        private readonly IMapper<ScaleCounter, ScaleCounterForEditionDTO> mapper;

        public CreateScaleCounterHandler(IMapper<ScaleCounter, ScaleCounterForEditionDTO> mapper)
        {
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(CreateScaleCounterRequest request)
        {
            // Nothing is persisted here; SaveScaleCounterHandler later creates a new counter when
            // the DTO Id is 0.
            return new CreateScaleCounterResponse
                   {
                       Data = mapper.Map(new ScaleCounter())
                   };
        }
    }
}
