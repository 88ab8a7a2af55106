using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Security.DTOs;

namespace CALVILIO.POS.Server.Services
{
    /// <summary>
    /// Define una consulta de auditoría configurable
    /// </summary>
    public class CustomAuditQuery : IAuditQuery
    {
        /// <summary>
        /// Inicializa una nueva instancia de <see cref="CustomAuditQuery"/>
        /// </summary>
        public CustomAuditQuery()
        {
            // Starts with an empty name and no events so a new query never exposes null to
            // callers.
            Name = string.Empty;
            Events = Enumerable.Empty<AuditEventType>();
        }
        /// <summary>
        /// Obtiene o establece el nombre de la consulta
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Obtiene los eventos incluidos en la consulta
        /// </summary>
        public IEnumerable<AuditEventType> Events { get; set; }

        /// <summary>
        /// Indica si la consulta no puede editarse
        /// </summary>
        public bool IsReadOnly
        {
            // Always false, unlike the predefined queries, so this one can be edited.
            get
            {
                return false;
            }
        }
    }
}
