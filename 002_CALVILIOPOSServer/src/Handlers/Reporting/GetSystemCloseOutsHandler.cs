/*
 * Lists the system close-outs between the request's From and To values. Each one is fetched from
 * the close-out repository and converted to a DTO through the injected mapper for the response.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetSystemCloseOutsHandler : AutoCommitMessageHandler<GetSystemCloseOutsRequest>
    {
        private readonly ISystemCloseOutRepository closeOutRepository;
        private readonly IMapper<SystemCloseOut, SystemCloseOutDTO> mapper;

        public GetSystemCloseOutsHandler(ISystemCloseOutRepository closeOutRepository, IMapper<SystemCloseOut, SystemCloseOutDTO> mapper)
        {
            this.closeOutRepository = closeOutRepository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetSystemCloseOutsRequest request)
        {
            var sessions = this.closeOutRepository.GetBetween(request.From, request.To);
            // ToArray runs the mapper for every close-out inside Process, so the response carries
            // fully built DTOs. An empty repository result gives an empty array, not null.
            var sessionDto = sessions.Select(x => mapper.Map(x)).ToArray();

            return new GetSystemCloseOutsResponse()
                       {
                           SystemCloseOuts = sessionDto,
                       };
        }
    }
}
