/*
 * Lists every stored scale counter using the ScaleCounterInListDTO mapping, separate from the
 * edition DTO used by the edit and save handlers.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.ScaleSystem;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using System.Linq;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.ScaleCounters
{
    public class GetAllScaleCounterHandler : AutoCommitMessageHandler<GetAllScaleCounterRequest>
    {
        private readonly IScaleCounterRepository repository;
        private readonly IMapper<ScaleCounter, ScaleCounterInListDTO> mapper;

        public GetAllScaleCounterHandler( IScaleCounterRepository repository, IMapper<ScaleCounter, ScaleCounterInListDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetAllScaleCounterRequest request)
        {
            GetAllScaleCounterResponse response = new GetAllScaleCounterResponse();
            // ToArray runs the mapping immediately, inside this handler's Process call, rather
            // than leaving a deferred query. An empty repository yields an empty array.
            response.All = repository.FindAll().Select(prices => mapper.Map(prices)).ToArray();

            return response;
        }
    }
}
