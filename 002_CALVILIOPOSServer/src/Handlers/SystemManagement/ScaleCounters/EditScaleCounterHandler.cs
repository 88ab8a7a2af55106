/*
 * Loads a scale counter by Id and returns it mapped to the edition DTO. This is the same shape the
 * create and duplicate handlers return and SaveScaleCounterHandler accepts.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.ScaleSystem;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.ScaleCounters
{
    public class EditScaleCounterHandler : AutoCommitMessageHandler<EditScaleCounterRequest>
    {
        private readonly IScaleCounterRepository repository;
        private readonly IMapper<ScaleCounter, ScaleCounterForEditionDTO> mapper;

        public EditScaleCounterHandler(IScaleCounterRepository repository, IMapper<ScaleCounter, ScaleCounterForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(EditScaleCounterRequest request)
        {
            // The entity is mapped as found; handling of an unknown Id is left to FindById and the
            // mapper.
            var scaleCounter = repository.FindById( request.Id );

            EditScaleCounterResponse response = new EditScaleCounterResponse
                   {
                       Data = mapper.Map( scaleCounter )
                   };
            
            
            return response;
        }
    }
}
