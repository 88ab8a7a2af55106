/*
 * Decides whether a POS may open its business day: a POS that allows cash transactions always can,
 * and any other POS can only while at least one POS that allows cash transactions has its day
 * open.
 */
using System.Linq;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Services.Impl
{
    public class BusinessDayService : IBusinessDayService
    {
        private readonly IPosRepository posRepository;

        public BusinessDayService(IPosRepository posRepository)
        {
            this.posRepository = posRepository;
        }

        public bool CanOpen(Pos pos)
        {
            if (pos.AllowCashTransactions)
                return true;

            return posRepository.FindAll().Any(x => x.IsDayOpened && x.AllowCashTransactions);
        }
    }
}
