using System;

namespace CALVILIO.POS.Persistence.Services
{
    /// <summary>One recorded audit event, as the server's audit DAO stores it; Type is the name of the bus's AuditEventType.</summary>
    public class AuditEvent
    {
        public virtual int Id { get; set; }
        public virtual DateTime Date { get; set; }
        public virtual int UserId { get; set; }
        public virtual string UserName { get; set; }
        public virtual int PosId { get; set; }
        public virtual string PosName { get; set; }
        public virtual string MachineName { get; set; }
        public virtual string ApplicationName { get; set; }
        public virtual string Action { get; set; }
        public virtual string Details { get; set; }
        public virtual string Type { get; set; }
        public virtual int? TicketId { get; set; }
    }
}
