using System.Linq;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Security;
using NHibernate.Event;

namespace CALVILIO.POS.Infrastructure.NHUtils
{
    /// <summary>
    /// The database keeps only the id of an ESC/POS template's configuration; the configuration
    /// itself comes from the XML repository once the template is loaded.
    /// </summary>
    public class EscPosTemplatePostLoadListener : IPostLoadEventListener
    {
        private readonly IEscPosTemplateConfigurationRepository repository;

        public EscPosTemplatePostLoadListener(IEscPosTemplateConfigurationRepository repository)
        {
            this.repository = repository;
        }

        public void OnPostLoad(PostLoadEvent @event)
        {
            var template = @event.Entity as EscPosTemplate;
            if (template != null && template.Configuration != null)
                template.Configuration = repository.FindById(template.Configuration.Id) ?? template.Configuration;
        }
    }

    /// <summary>The database keeps the file name of an RDL template's body; the body comes from the body repository.</summary>
    public class RdlTemplatePostLoadListener : IPostLoadEventListener
    {
        private readonly IRdlBodyRepository repository;

        public RdlTemplatePostLoadListener(IRdlBodyRepository repository)
        {
            this.repository = repository;
        }

        public void OnPostLoad(PostLoadEvent @event)
        {
            var template = @event.Entity as RdlTemplate;
            if (template != null && template.Body != null)
                template.Body = repository.FindByFileName(template.Body.FileName) ?? template.Body;
        }
    }

    /// <summary>The administrator's profile holds every custom permission there is, whatever the database lists for it.</summary>
    public class AdminProfilePostLoadListener : IPostLoadEventListener
    {
        private readonly ICustomPermissionRepository repository;

        public AdminProfilePostLoadListener(ICustomPermissionRepository repository)
        {
            this.repository = repository;
        }

        public void OnPostLoad(PostLoadEvent @event)
        {
            var profile = @event.Entity as AdminProfile;
            if (profile != null)
                profile.SetCustomPermissions(repository.FindAll().ToArray());
        }
    }
}
