/*
 * Replaces the stored set of time frames with the ones carried in the request. Each incoming DTO
 * is mapped to a domain TimeFrame, and the whole array is handed to the repository's SetAll in one
 * call. An audit event recording the change, with the mapped frames as details, is then registered
 * before an empty response is returned.
 */
using System.Linq;
using CALVILIO.POS.Bus.Reporting.DTOs;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Common.Localization;
namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class SetTimeFramesHandler : AutoCommitMessageHandler<SetTimeFramesRequest>
    {
        private readonly ITimeFrameRepository repository;
        private readonly IMapper<TimeFrameDTO, TimeFrame> mapper;
        private readonly IAuditEventDAO auditory;


		public SetTimeFramesHandler(ITimeFrameRepository repository, IMapper<TimeFrameDTO, TimeFrame> mapper, IAuditEventDAO auditory)
        {
            this.repository = repository;
            this.auditory = auditory;
            this.mapper = mapper;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(SetTimeFramesRequest request)
        {
            // ToArray runs the mapper once, so the same TimeFrame instances are stored and then
            // listed in the audit. A lazy query would map again each time it is enumerated.
            var timeFrames = request.TimeFrames.Select(x => mapper.Map(x)).ToArray();
            repository.SetAll(timeFrames);
            // The audit is registered after SetAll, so it is reached only if storing did not
            // throw.
            auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.TimeFramesChanged, request).
                Text(Res.Msg.MSG_TIME_FRAMES_UPDATED).
                Details(Audit.Details(timeFrames)));
            return new SetTimeFramesResponse();
        }
    }
}
