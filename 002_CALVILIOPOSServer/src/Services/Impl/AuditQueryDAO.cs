/*
 * Serves the audit monitor's saved queries. A fixed all-events query always comes first, followed
 * by the custom ones read from an XML file in the application's base directory. Every change reads
 * the whole file, edits the list in memory and writes the whole file back. It does this inside one
 * process-wide lock, so two changes in this process do not overwrite each other's edits. Reads
 * take no lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CALVILIO.POS.Bus.Security.DTOs;

namespace CALVILIO.POS.Server.Services.Impl
{
    /// <summary>
    /// The audit monitor's queries: the fixed "all events" one first, then the users' own queries, kept by
    /// name in auditqueries.xml in the server's folder.
    /// </summary>
    public class AuditQueryDAO : IAuditQueryDAO
    {
        /// <summary>
        /// The lock is static, so every instance shares it; it serialises only writers within this
        /// process.
        /// </summary>
        private static readonly object FileLock = new object();

        private static string FilePath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "auditqueries.xml"); }
        }

        public IEnumerable<IAuditQuery> GetAll()
        {
            return new IAuditQuery[] { new AllEventsAuditQuery() }.Concat(LoadCustom()).ToList();
        }

        /// <summary>Replaces the query stored as originalQueryName (renaming it), or adds it when there is none.</summary>
        public void AddOrUpdate(string originalQueryName, CustomAuditQuery query)
        {
            // If several stored queries share the original name, only the first is replaced. An
            // unknown name appends the query at the end.
            lock (FileLock)
            {
                var queries = LoadCustom();
                var index = queries.FindIndex(x => x.Name == originalQueryName);
                if (index >= 0)
                    queries[index] = query;
                else
                    queries.Add(query);
                SaveCustom(queries);
            }
        }

        public void Remove(IAuditQuery query)
        {
            // The read-only all-events query cannot be removed; the exception message is the
            // query's name.
            if (query.IsReadOnly)
                throw new InvalidOperationException(query.Name);
            lock (FileLock)
            {
                var queries = LoadCustom();
                // Removal is by name, so every stored query with that name goes.
                queries.RemoveAll(x => x.Name == query.Name);
                SaveCustom(queries);
            }
        }

        private static List<CustomAuditQuery> LoadCustom()
        {
            // A missing file means there are no custom queries yet.
            if (!File.Exists(FilePath))
                return new List<CustomAuditQuery>();
            // An Event element whose text is not an AuditEventType name makes Enum.Parse throw,
            // which fails the whole load.
            return XDocument.Load(FilePath).Root.Elements("Query")
                .Select(q => new CustomAuditQuery
                {
                    Name = (string)q.Attribute("Name"),
                    Events = q.Elements("Event").Select(e => (AuditEventType)Enum.Parse(typeof(AuditEventType), e.Value)).ToArray()
                })
                .ToList();
        }

        private static void SaveCustom(IEnumerable<CustomAuditQuery> queries)
        {
            // A null name is written as empty and null events as none, so every query is written
            // as a valid Query element.
            new XDocument(new XElement("AuditQueries",
                    queries.Select(q => new XElement("Query", new XAttribute("Name", q.Name ?? string.Empty),
                        (q.Events ?? new AuditEventType[0]).Select(e => new XElement("Event", e.ToString()))))))
                .Save(FilePath);
        }
    }
}
