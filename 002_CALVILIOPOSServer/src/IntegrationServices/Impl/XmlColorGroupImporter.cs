/*
 * Imports colour groups from the "ColorGroups" XML element. GetItem turns each group element and
 * its nested Color children into plain transfer objects, and SaveItem writes them through the
 * current NHibernate session. Colours are created or updated first, then the group is created if
 * missing and linked to those colours by id. Each saved group is flushed and then evicted from the
 * session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Infrastructure.System.Impl;
using CALVILIO.POS.Server.Extensions;
using CALVILIO.Stack.Persistence;
using log4net;
using NHibernate;
using CALVILIO.POS.Common.Localization;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlColorGroupImporter
        : XmlElementImporter<XmlColorGroupImporter.XColorGroup>
    {
        public class XColorGroup
        {
            public int Id { get; set; }

            public string Name { get; set; }

            public XColor[] Colors { get; set; }

            public XOptionalNullable<DateTime> DeletionDate { get; set; }
        }

        public class XColor
        {
            public int Id { get; set; }

            public string Name { get; set; }

            public XOptional<System.Drawing.Color> Color { get; set; }
        }

        public XmlColorGroupImporter(IXsdValidator validator, ILog logger)
            : base(validator, logger)
        {
        }

        protected override string ElementName
        {
            get { return "ColorGroups"; }
        }

        protected override XColorGroup GetItem(XElement element)
        {
            return new XColorGroup
            {
                Id = element.Required<int>("Id"),
                Name = element.Required<string>("Name"),
                DeletionDate = element.OptionalNullable<DateTime>("DeletionDate"),
                Colors = element.Elements("Color")
                                .Select(x => new XColor
                                {
                                    Id = x.Required<int>("Id"),
                                    Name = x.Required<string>("Name"),
                                    Color = x.Optional<System.Drawing.Color>("Value")
                                })
                                .ToArray()
            };
        }

        protected override void SaveItem(XColorGroup xInvoice, GlobalData @global)
        {
            // Colours must exist first, because the lookup by id further down would otherwise put
            // null entries into the group's values.
            UpdateColors(xInvoice.Colors);

            var colorGroup = UnitOfWork.CurrentSession.Get<ColorGroup>(xInvoice.Id);
            if (colorGroup == null)
            {
                // A new group takes its id from the feed. Replicate with ReplicationMode.Exception
                // inserts it under that id and throws if a row with that id already exists.
                colorGroup = new ColorGroup(xInvoice.Name).SetIdFromIntegrationServices(xInvoice.Id);
                // This is set before the insert so the new row carries the date. It is applied
                // again below so existing groups get it too.
                UpdateDeletionDate(colorGroup, xInvoice.DeletionDate);
                UnitOfWork.CurrentSession.Replicate(colorGroup, ReplicationMode.Exception);
            }

            colorGroup.Name = xInvoice.Name;

            colorGroup.SetValues(xInvoice.Colors.Select(x => UnitOfWork.CurrentSession.Get<Color>(x.Id))
                .ToArray());

            UpdateDeletionDate(colorGroup, xInvoice.DeletionDate);

            UnitOfWork.CurrentSession.Flush();
            // Detaches the group once its changes are flushed, so the session doesn't keep
            // tracking it.
            UnitOfWork.CurrentSession.Evict(colorGroup);
        }

        protected override string FormatErrorMessage(XColorGroup item)
        {
            return Localize.Text(Res.Msg.MSG_ERROR_WHILE_IMPORTING_COLOR_GROUP_LIST, item.Id, item.Name);
        }

        protected override Func<XColorGroup, object> SortExpression
        {
            // A date is used only when the element is present and non-empty. An absent or empty
            // DeletionDate sorts as DateTime.MaxValue.
            get { return x => x.DeletionDate.IsPresent && x.DeletionDate.HasValue ? x.DeletionDate.Value : DateTime.MaxValue; }
        }

        static void UpdateColors(IEnumerable<XColor> colors)
        {
            foreach (var x in colors)
            {
                var currentColor = UnitOfWork.CurrentSession.Get<Color>(x.Id);
                if (currentColor == null)
                {
                    currentColor = new Color(x.Name).SetIdFromIntegrationServices(x.Id);
                    UnitOfWork.CurrentSession.Replicate(currentColor, ReplicationMode.Exception);
                }
                else
                {
                    currentColor.Name = x.Name;
                    // Any colour named in the import is reactivated by clearing its deletion date.
                    currentColor.DeletionDate = null;
                }
                // Value changes only when a Value element was present. Otherwise an existing
                // colour keeps its stored value.
                x.Color.IfPresent(value => { currentColor.Value = value; });
            }
        }
    }
}
