/*
 * Shortcuts on an NHibernate session: saving several entities in one call, and listing every
 * stored entity of a type with an unrestricted QueryOver.
 */
using System.Collections.Generic;
using NHibernate;

namespace CALVILIO.Stack.Persistence
{
    public static class NHSessionExtensions
    {
        public static void SaveAll(this ISession session, params object[] entities)
        {
            // Saves in argument order and flushes nothing; with no arguments, no call is made.
            foreach (var entity in entities)
                session.Save(entity);
        }

        /// <summary>All persisted entities of the class (and its subclasses).</summary>
        public static IList<T> List<T>(this ISession session) where T : class
        {
            return session.QueryOver<T>().List();
        }
    }
}
