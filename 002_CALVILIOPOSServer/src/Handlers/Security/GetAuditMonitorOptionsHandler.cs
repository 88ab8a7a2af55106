using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.Security.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Security
{
    /// <summary>
    /// Supplies everything a client needs to build the audit monitor's filter screen. It returns
    /// the saved audit queries, every point of sale and every user, each turned into its transfer
    /// DTO. The three lookups do not depend on one another.
    /// </summary>
    public class GetAuditMonitorOptionsHandler : AutoCommitMessageHandler<GetAuditMonitorOptionsRequest>
    {
        private readonly IPosRepository posRepository;
        private readonly IUserRepository userRepository;
        /// <summary>
        /// Source of the stored audit queries offered as ready-made filters.
        /// </summary>
        private readonly IAuditQueryDAO queryDAO;
        private readonly IMapper<Pos, PosInListDTO> posMapper; 
        private readonly IMapper<User, UserInListDTO> userMapper;
        private readonly IMapper<IAuditQuery, AuditQueryDTO> queryMapper;

        public GetAuditMonitorOptionsHandler(
            IPosRepository posRepository, 
            IUserRepository userRepository,
            IMapper<Pos, PosInListDTO> posMapper,
            IMapper<User, UserInListDTO> userMapper, 
            IAuditQueryDAO queryDAO,
            IMapper<IAuditQuery, AuditQueryDTO> queryMapper)
        {
            this.posRepository = posRepository;
            this.queryMapper = queryMapper;
            this.queryDAO = queryDAO;
            this.userMapper = userMapper;
            this.posMapper = posMapper;
            this.userRepository = userRepository;
        }

        /// <summary>
        /// Each list is built by mapping every entity one by one with its own mapper. ToArray runs
        /// all three queries before the response is returned. An empty store yields an empty array,
        /// not null.
        /// </summary>
        protected override AbstractMessage Process(GetAuditMonitorOptionsRequest message)
        {
            return new GetAuditMonitorOptionsResponse
                {
                    Queries = queryDAO.GetAll().Select(x => queryMapper.Map(x)).ToArray(),
                    PointOfSales = posRepository.FindAll().Select(x => posMapper.Map(x)).ToArray(),
                    Users = userRepository.FindAll().Select(x => userMapper.Map(x)).ToArray(),
                };
        }
    }
}
