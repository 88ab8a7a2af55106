using CALVILIO.POS.Infrastructure.Configuration.Impl;
using CALVILIO.Stack.Persistence;
using CALVILIO.Stack.Persistence.Impl;
using NHibernate.Cfg;
using NHibernate.Event;

namespace CALVILIO.POS.Infrastructure.NHUtils
{
    using Configuration = NHibernate.Cfg.Configuration;

    /// <summary>
    /// Sets up the process-wide unit of work over the database of a settings file or of a ready
    /// NHibernate configuration, with the given post-load listeners and the offer commit listener.
    /// </summary>
    public class UnitOfWorkConfigurator
    {
        public void Configure(string hibernateSettingsFile, params IPostLoadEventListener[] postLoadListeners)
        {
            var settings = new HibernateSettingsStore(hibernateSettingsFile).Load();
            Configure(settings.ToNHibernateConfiguration(), postLoadListeners);
        }

        public void Configure(Configuration configuration, params IPostLoadEventListener[] postLoadListeners)
        {
            configuration.AppendListeners(ListenerType.PostLoad, postLoadListeners);
            configuration.AppendListeners(ListenerType.PostCommitUpdate, new IPostUpdateEventListener[] { new PostCommitUpdateAndDeleteOfferListener() });
            configuration.AppendListeners(ListenerType.PostCommitDelete, new IPostDeleteEventListener[] { new PostCommitUpdateAndDeleteOfferListener() });
            UnitOfWork.Init(new NHUnitOfWorkFactory(configuration));
        }
    }
}
