/*
 * Exports the sales orders of one business day inside a single SalesOrders element, formatting
 * each with or without size and color detail. A day without orders yields nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CALVILIO.Common.DBC;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Infrastructure.System.Impl;
using CALVILIO.Stack.Extensions;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlSalesOrderExporter : IXmlElementExporter
    {
        private readonly ISalesOrderRepository repository;
        private readonly bool sizeAndColorIsEnabled;

        public XmlSalesOrderExporter(ISalesOrderRepository repository, IObjectPersister<ServerSettings> settingsStore)
        {
            this.repository = repository;
            // The setting is read once, here. A later change to EnableSizingAndColorsModule is
            // seen only by exporters created after it.
            sizeAndColorIsEnabled = settingsStore.Load().EnableSizingAndColorsModule;
        }

        public IEnumerable<XElement> Export(DateTime businessDay)
        {
            var orders = repository.FindByBusinessDay(businessDay);
            if (orders.Any())
            {
                yield return new XElement("SalesOrders", orders.Select(x => XmlExportFormatter.ToXElement(x, sizeAndColorIsEnabled)));
            }
        }
    }
}
