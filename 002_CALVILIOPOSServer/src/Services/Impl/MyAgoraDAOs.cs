using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.Common.System;
using CALVILIO.POS.Infrastructure.Proxies;

namespace CALVILIO.POS.Server.Services.Impl
{
    /// <summary>The server's status for My Ágora: which application and version run, and when it was read.</summary>
    public class StatsDAO : IStatsDAO
    {
        private readonly INotificationFactory notificationFactory;

        public StatsDAO(INotificationFactory notificationFactory)
        {
            this.notificationFactory = notificationFactory;
        }

        public StatusNotification GetStats()
        {
            return notificationFactory.Create<StatusNotification>(x => x.Date = SystemTime.Now());
        }
    }

    /// <summary>
    /// Messages waiting to be published to My Ágora, kept in memory by the My Ágora worker that owns
    /// this DAO. A batch holds up to BATCH_SIZE messages, oldest first; messages older than a week
    /// are obsolete.
    /// </summary>
    public class MessageNotificationDAO : IMessageNotificationDAO
    {
        private const int BATCH_SIZE = 50;
        private static readonly TimeSpan MAX_AGE = TimeSpan.FromDays(7);
        private readonly List<MessageNotification> pending = new List<MessageNotification>();
        private int lastId;

        public void Add(MessageNotification notification)
        {
            lock (pending)
            {
                notification.Id = ++lastId;
                pending.Add(notification);
            }
        }

        public void DiscardObseleteMessages()
        {
            var limit = SystemTime.Now() - MAX_AGE;
            lock (pending)
                pending.RemoveAll(x => x.Date < limit);
        }

        public MessageNotificationBatch GetNextMessageBatch()
        {
            lock (pending)
                return new MessageNotificationBatch { Messages = pending.OrderBy(x => x.Date).Take(BATCH_SIZE).ToArray() };
        }

        public void Delete(MessageNotificationBatch batch)
        {
            var ids = new HashSet<int>(batch.Messages.Select(x => x.Id));
            lock (pending)
                pending.RemoveAll(x => ids.Contains(x.Id));
        }
    }
}
