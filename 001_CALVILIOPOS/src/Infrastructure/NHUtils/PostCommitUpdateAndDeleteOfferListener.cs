using System.Threading;
using System.Threading.Tasks;
using CALVILIO.POS.Domain.Offers;
using NHibernate.Event;

namespace CALVILIO.POS.Infrastructure.NHUtils
{
    /// <summary>
    /// Once a change to an offer or its removal is committed, the cached copies of that offer and
    /// the cached offer queries are dropped, so the next sale sees the offers as they are now.
    /// </summary>
    public class PostCommitUpdateAndDeleteOfferListener : IPostUpdateEventListener, IPostDeleteEventListener
    {
        public const string OFFERS_CACHE_REGION = "Offers";

        public void OnPostUpdate(PostUpdateEvent @event)
        {
            Evict(@event.Entity, @event.Id, @event.Session);
        }

        public void OnPostDelete(PostDeleteEvent @event)
        {
            Evict(@event.Entity, @event.Id, @event.Session);
        }

        public Task OnPostUpdateAsync(PostUpdateEvent @event, CancellationToken cancellationToken)
        {
            OnPostUpdate(@event);
            return Task.CompletedTask;
        }

        public Task OnPostDeleteAsync(PostDeleteEvent @event, CancellationToken cancellationToken)
        {
            OnPostDelete(@event);
            return Task.CompletedTask;
        }

        private static void Evict(object entity, object id, NHibernate.Event.IEventSource session)
        {
            if (!(entity is Offer))
                return;
            session.Factory.Evict(typeof(Offer), id);
            session.Factory.EvictQueries(OFFERS_CACHE_REGION);
        }
    }
}
