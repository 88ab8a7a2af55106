/*
 * Lists the POS close-outs whose close date falls in the requested range, as selected by the
 * close-out repository, and maps each to a PosCloseOutDTO for the response.
 */
using System.Collections.Generic;
using System.Linq;

using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Common.Persistence;
using CALVILIO.POS.Bus.Reporting.DTOs;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Bus.Security.Security;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Domain.Services;


namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetPosCloseOutsHandler : AutoCommitMessageHandler<GetPosCloseOutsRequest>
    {
        private readonly IPosCloseOutRepository closeOutRepository;
        private readonly IMapper<PosCloseOut, PosCloseOutDTO> mapper;

        public GetPosCloseOutsHandler(IPosCloseOutRepository closeOutRepository, IMapper<PosCloseOut, PosCloseOutDTO> mapper)
        {
            this.closeOutRepository = closeOutRepository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetPosCloseOutsRequest request)
        {
            // Both bounds come straight from the request. Whether they are inclusive is decided
            // inside GetBetweenCloseDates, and no check is made here that From precedes To.
            IEnumerable<PosCloseOut> closeOuts = closeOutRepository.GetBetweenCloseDates(request.FromCloseDate, request.ToCloseDate);
            // ToArray runs the mapping immediately, so each close-out is mapped once while the
            // request is handled and the response carries a plain array.
            PosCloseOutDTO[] dtos = closeOuts.Select(x => mapper.Map(x)).ToArray();

            return new GetPosCloseOutsResponse { PosCloseOuts = dtos };
        }
    }
}
