using System.Collections.Generic;
using CALVILIO.POS.Bus.Security.DTOs;
namespace CALVILIO.POS.Server.Services
{
  
    /// <summary>
    /// Predefined audit query whose name and event list are assigned by whoever builds it; it
    /// always reports itself as not editable.
    /// </summary>
    public class StandardAuditQuery
        : IAuditQuery
    {
        /// <summary>
        /// Obtiene o establece el nombre de la consulta
        /// </summary>
        public string Name { get; set; }

   
        public IEnumerable<AuditEventType> Events { get; set; }

        /// <summary>
        /// Indica si la consulta no puede editarse
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return true;
            }
        }
    }
}
