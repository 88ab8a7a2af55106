/*
 * Imports size groups from XML into the catalogue through the current NHibernate session. GetItem
 * turns each element into an XSizeGroup with its nested sizes, and SaveItem persists it. SaveItem
 * creates or updates the sizes first, so that the group can then look each one up by id when its
 * values are set. New rows go in with Replicate, so they keep the id given in the XML. After each
 * group is flushed, it is evicted from the session. SortExpression supplies an ordering key built
 * from the deletion date.
 */
using System.Linq;
using System.Xml.Linq;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Infrastructure.System.Impl;
using CALVILIO.POS.Server.Extensions;
using CALVILIO.Stack.Persistence;
using log4net;
using NHibernate;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlSizeGroupImporter : XmlElementImporter<XmlSizeGroupImporter.XSizeGroup>
    {
        public XmlSizeGroupImporter(IXsdValidator validator, ILog logger) : base(validator, logger)
        {
        }

        protected override string ElementName => "SizeGroups";

        /// <summary>
        /// Id and Name are required on the group and on every Size child, while DeletionDate is
        /// optional. A group with no Size elements gets an empty array.
        /// </summary>
        protected override XSizeGroup GetItem(XElement element)
        {
            return new XSizeGroup
            {
                Id = element.Required<int>("Id"),
                Name = element.Required<string>("Name"),
                DeletionDate = element.OptionalNullable<System.DateTime>("DeletionDate"),
                Sizes = element.Elements("Size").Select(x => new XSize
                {
                    Id = x.Required<int>("Id"),                    
                    Name = x.Required<string>("Name")                    
                }).ToArray()                
            };
        }

        protected override void SaveItem(XSizeGroup xInvoice, GlobalData global)
        {
            UpdateSizes(xInvoice.Sizes);

            var sizeGroup = UnitOfWork.CurrentSession.Get<SizeGroup>(xInvoice.Id);
            // A missing group is created with the id from the XML. ReplicationMode.Exception makes
            // NHibernate throw if a row with that id already exists.
            if (sizeGroup == null)
            {
                sizeGroup = new SizeGroup(xInvoice.Name).SetIdFromIntegrationServices(xInvoice.Id);
                UpdateDeletionDate(sizeGroup, xInvoice.DeletionDate);
                UnitOfWork.CurrentSession.Replicate(sizeGroup, ReplicationMode.Exception);
            }
            // This runs for new and existing groups alike, so the name from the XML always wins.
            sizeGroup.Name = xInvoice.Name;
            // Replaces the group's values with the sizes fetched by id, in the order the XML lists
            // them.
            sizeGroup.SetValues(xInvoice.Sizes.Select(x => UnitOfWork.CurrentSession.Get<Size>(x.Id)).ToArray());

            UpdateDeletionDate(sizeGroup, xInvoice.DeletionDate);

            UnitOfWork.CurrentSession.Flush();
            // Evicting after the flush detaches the group, so it does not stay in the session
            // cache while later items are imported.
            UnitOfWork.CurrentSession.Evict(sizeGroup);
        }

        protected override string FormatErrorMessage(XSizeGroup item)
        {
            return Localize.Text(Msg.MSG_ERROR_WHILE_IMPORTING_SIZE_GROUP_LIST, item.Id, item.Name);
        }

        /// <summary>
        /// The key is the deletion date only when the element is present and has a value. Otherwise
        /// it is DateTime.MaxValue, so a group with no date ranks after, for example, one deleted
        /// on any real date.
        /// </summary>
        protected override System.Func<XSizeGroup, object> SortExpression => x => x.DeletionDate.IsPresent && x.DeletionDate.HasValue ? x.DeletionDate.Value : System.DateTime.MaxValue;

        static private void UpdateSizes(System.Collections.Generic.IEnumerable<XSize> sizes)
        {
            foreach (var xSize in sizes)
            {
                var size = UnitOfWork.CurrentSession.Get<Size>(xSize.Id);
                if (size == null)
                {
                    size = new Size(xSize.Name).SetIdFromIntegrationServices(xSize.Id);
                    UnitOfWork.CurrentSession.Replicate(size, ReplicationMode.Exception);
                }
                else
                {
                    size.Name = xSize.Name;
                    // A size listed in the XML keeps its row and gets its name overwritten. Its
                    // deletion date is cleared, so listing it again undeletes it.
                    size.DeletionDate = null;
                }
            }
        }

        public class XSizeGroup
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public XSize[] Sizes { get; set; }
            /// <summary>
            /// IsPresent and HasValue are checked separately, so an absent element can be told
            /// apart from a present but empty one.
            /// </summary>
            public XOptionalNullable<System.DateTime> DeletionDate { get; set; }
        }

        public class XSize
        {
            public int Id { get; set; }
            public string Name { get; set; }
        }
    }
}
