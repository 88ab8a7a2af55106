using System;
using System.Collections.Generic;
using CALVILIO.POS.Bus.Security.DTOs;

namespace CALVILIO.POS.Server.Services
{
    /// <summary>
    /// Consulta predefinida que consiste en mostrar todos los eventos
    /// </summary>
    public class AllEventsAuditQuery : IAuditQuery
    {
        /// <summary>
        /// Obtiene el nombre de la consulta
        /// </summary>
        public string Name
        {
            // Fixed name; this query has no setter because it cannot be edited.
            get { return "Todos los eventos"; }
        }

        /// <summary>
        /// Indica que esta consulta no puede editarse
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Obtiene todos los eventos.
        /// </summary>
        public IEnumerable<AuditEventType> Events
        {
            // Built from the enum on each read, so any event type added to AuditEventType is
            // included without changing this class.
            get { return (AuditEventType[])Enum.GetValues(typeof(AuditEventType)); }
        }
    }
}
