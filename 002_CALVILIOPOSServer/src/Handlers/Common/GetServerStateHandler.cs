/*
 * Answers a server state request with a health snapshot. Inside one transaction it counts users
 * and companies, lists every point-of-sale id and stamps the current UTC time. Any exception is
 * caught and logged as a warning, so the caller always gets a GetServerStateResponse, with IsAlive
 * false and the exception message in place of a fault.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using CALVILIO.Common.System;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Common
{
    public class GetServerStateHandler : AbstractMessageHandler<GetServerStateRequest>
    {
        private readonly IUserRepository userRepository;
        private readonly IPosRepository posRepository;
        private readonly ICompanyRepository companyRepository;
        private readonly log4net.ILog logger;

        public GetServerStateHandler(IUserRepository userRepository, IPosRepository posRepository, ICompanyRepository companyRepository, log4net.ILog logger)
        {
            this.userRepository = userRepository;
            this.logger = logger;
            this.companyRepository = companyRepository;
            this.posRepository = posRepository;
        }

        public override AbstractMessage Handle(GetServerStateRequest message)
        {
            var state = new ServerStateDTO();
            try
            {
                using (var tx = UnitOfWork.Current.BeginTransaction())
                {
                    state.UserCount = this.userRepository.FindAll().Count;
                    state.CompanyCount = this.companyRepository.FindAll().Count;
                    state.PosIds = this.posRepository.FindAll().Select(p => p.Id).ToArray();
                    state.UTCTime = SystemTime.Now().ToUniversalTime();

                    tx.Commit();
                    // Set only after Commit returns, so a failed commit also reports the server as
                    // not alive.
                    state.IsAlive = true;
                }

            }
            catch (Exception ex)
            {
                // Fields filled before the failure keep their values, so a response may carry
                // counts next to an error message.
                state.IsAlive = false;
                state.ErrorMessage = ex.Message;
                this.logger.Warn("No se ha podido atender una solicitud de estado", ex);
            }

            return new GetServerStateResponse { State = state};
        }
    }
}
