/*
 * Gives the background sender the emailings it still has to process, selected by state.
 */
using CALVILIO.POS.Common.Mailing;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Domain.Mailing;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.Stack.Repositories;
using NHibernate.Linq;

namespace CALVILIO.POS.Persistence.Repositories
{
    public class NHEmailingRepository : NHRepository<Emailing>, IEmailingRepository
    {
        /// <summary>The emailings the background sender still has to work on.</summary>
        public IList<Emailing> FindSendingOrCancelling()
        {
            // Only the Sending and Cancelling states are returned; other states are left out.
            return Session.Query<Emailing>()
                .Where(x => x.State == EmailingState.Sending || x.State == EmailingState.Cancelling)
                .ToList();
        }
    }
}
