/*
 * Exports product families in display order. Export loads every Family and asks the injected
 * display-order service to sort them for the first POS group the repository returns. It then
 * yields one Families element whose children hold each family with its position in that order. The
 * type matches "families" in any letter case, and nothing is yielded when the sorted list is
 * empty.
 */
#region Using directives

using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Infrastructure.Log;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;

#endregion

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlFamilyExporter : IXmlElementMasterDataExporter
    {
        private readonly IDisplayOrderService service;
        private readonly IPosGroupRepository posGroupRepository;

        public XmlFamilyExporter(
            IDisplayOrderService service, 
            IPosGroupRepository posGroupRepository)
        {
            this.service = service;
            this.posGroupRepository = posGroupRepository;
        }

        public bool CanExport(string type)
        {
            return type.ToLower() == "families";
        }

        public IEnumerable<XElement> Export()
        {                        
            var families = UnitOfWork.CurrentSession.QueryOver<Family>().List();
            // First throws InvalidOperationException when no POS group exists; because Export is
            // an iterator, this surfaces on enumeration, before any element is produced.
            var group = posGroupRepository.FindAll().First();
            var sortedFamilies = service
                .SortProductGroups(group.Id, families.Cast<IProductGroup>())
                .Cast<Family>()
                .ToArray();

            if (sortedFamilies.Any())
            {
                // The indexed Select supplies the order: the first sorted family gets 0, the
                // second 1, and so on.
                yield return new XElement("Families", sortedFamilies.Select((family, order) => XmlExportFormatter.ToXElement(family, order)));
            }
        }
    }
}
