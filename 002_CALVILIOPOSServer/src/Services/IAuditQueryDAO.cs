/*
 * IAuditQuery exposes a name, its audit event types and a read-only flag; the DAO lists queries,
 * adds or updates a custom query by its original name, and removes queries.
 */
using System.Collections.Generic;
using CALVILIO.POS.Bus.Security.DTOs;
namespace CALVILIO.POS.Server.Services {
	public interface IAuditQuery {
		string Name { get; }
		IEnumerable<AuditEventType> Events { get; }
		bool IsReadOnly { get; }
	}

	public interface IAuditQueryDAO {
		IEnumerable<IAuditQuery> GetAll();
		void AddOrUpdate(string originalQueryName, CustomAuditQuery query);
		void Remove(IAuditQuery query);
	}
}
