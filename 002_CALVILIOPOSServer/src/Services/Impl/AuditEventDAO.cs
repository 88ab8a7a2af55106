/*
 * Writes audit events to the AuditEvent table and reads them back as DTOs, all through the session
 * of the current unit of work, so nothing here commits by itself. Register stores the event type
 * as its enum name. The finders filter in the database, load the rows, and only then map them with
 * ToDTO, which parses that name back. ChangeTicketId and DeleteBefore are bulk statements that act
 * on the stored rows directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Persistence.Services;
using CALVILIO.Stack.Persistence;
using NHibernate.Linq;

namespace CALVILIO.POS.Server.Services.Impl
{
    /// <summary>
    /// The audit events, one AuditEvent row each, in the unit of work of the request that records
    /// them. The monitor lists the newest first; a ticket's history comes oldest first.
    /// </summary>
    public class AuditEventDAO : IAuditEventDAO
    {
        public void Register(AuditEventDTO item)
        {
            // Save only attaches the new row to the current session; it is written when that unit
            // of work flushes or commits. The type is stored as its name, and the monitor's filter
            // and ToDTO both work with that name.
            UnitOfWork.CurrentSession.Save(new AuditEvent
                {
                    Date = item.Date,
                    UserId = item.UserId,
                    UserName = item.UserName,
                    PosId = item.PosId,
                    PosName = item.PosName,
                    MachineName = item.MachineName,
                    ApplicationName = item.ApplicationName,
                    Action = item.Action,
                    Details = item.Details,
                    Type = item.Type.ToString(),
                    TicketId = item.TicketId
                });
        }

        /// <summary>
        /// Every option left empty filters nothing. A To date without time takes in that whole day.
        /// </summary>
        public IList<AuditEventDTO> FindByMonitorOptions(AuditMonitorOptionsDTO options)
        {
            // Each option that is set adds one more Where to this query, so the filters combine
            // with AND.
            var query = UnitOfWork.CurrentSession.Query<AuditEvent>();
            if (options != null)
            {
                if (options.From.HasValue)
                {
                    var from = options.From.Value;
                    query = query.Where(x => x.Date >= from);
                }
                if (options.To.HasValue)
                {
                    // A To exactly at midnight becomes the next midnight. Any other To moves one
                    // second on: with To at 18:30:00, events before 18:30:01 are kept, so the
                    // whole of that second is included.
                    var to = options.To.Value == options.To.Value.Date ? options.To.Value.AddDays(1) : options.To.Value.AddSeconds(1);
                    query = query.Where(x => x.Date < to);
                }
                if (options.Events != null && options.Events.Length > 0)
                {
                    // The filter compares names because Type is stored as a string.
                    var types = options.Events.Select(x => x.ToString()).ToArray();
                    query = query.Where(x => types.Contains(x.Type));
                }
                if (options.UserIds != null && options.UserIds.Length > 0)
                {
                    var users = options.UserIds;
                    query = query.Where(x => users.Contains(x.UserId));
                }
                if (options.PosIds != null && options.PosIds.Length > 0)
                {
                    var pos = options.PosIds;
                    query = query.Where(x => pos.Contains(x.PosId));
                }
            }
            // Ties on Date fall back to the highest Id, which keeps the order stable. ToList runs
            // the query before ToDTO, because the database could not translate that mapping.
            return query.OrderByDescending(x => x.Date).ThenByDescending(x => x.Id).ToList().Select(ToDTO).ToList();
        }

        public IList<AuditEventDTO> FindForTickets(int[] ticketIds)
        {
            // The ids are widened to int? to match the nullable TicketId, so events without a
            // ticket never match.
            var ids = ticketIds.Select(x => (int?)x).ToArray();
            return UnitOfWork.CurrentSession.Query<AuditEvent>().Where(x => ids.Contains(x.TicketId))
                .OrderBy(x => x.Date).ThenBy(x => x.Id).ToList().Select(ToDTO).ToList();
        }

        public void ChangeTicketId(int originalTicketId, int newTicketId)
        {
            // This is an HQL bulk update that runs as one statement in the database. AuditEvent
            // objects already loaded in this session keep their old TicketId.
            UnitOfWork.CurrentSession.CreateQuery("update AuditEvent set TicketId = :newId where TicketId = :originalId")
                .SetParameter("newId", newTicketId).SetParameter("originalId", originalTicketId).ExecuteUpdate();
        }

        public void DeleteBefore(DateTime time)
        {
            // The comparison is strictly less-than, so an event stamped exactly at time is kept.
            UnitOfWork.CurrentSession.CreateQuery("delete from AuditEvent where Date < :time").SetParameter("time", time).ExecuteUpdate();
        }

        private static AuditEventDTO ToDTO(AuditEvent x)
        {
            AuditEventType type;
            // The result of TryParse is ignored. A stored name that does not parse leaves type at
            // the enum's default value instead of throwing.
            Enum.TryParse(x.Type, out type);
            return new AuditEventDTO(x.Date, x.UserId, x.UserName, x.PosId, x.PosName, x.MachineName, x.ApplicationName, x.Action, x.Details, type, x.TicketId);
        }
    }
}
