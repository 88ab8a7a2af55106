/*
 * Exports all users as a single Users element with one formatted child per user, for the type name
 * "users" in any case. It is evaluated lazily and yields nothing when there are no users.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlUserExporter : IXmlElementMasterDataExporter
    {
        public bool CanExport(string type)
        {
            return type.ToLower() == "users";
        }

        public IEnumerable<System.Xml.Linq.XElement> Export()
        {
            var users = UnitOfWork.CurrentSession.QueryOver<User>().List();

            if (users.Any())
                yield return new System.Xml.Linq.XElement("Users", users.Select(XmlExportFormatter.ToXElement));
        }
    }
}
