/*
 * Exports one business day's closed system close-outs as a single "SystemCloseOuts" XML element.
 * Each close-out is formatted with a balance report generated for the user who closed it.
 * Close-outs still open are skipped, and no element is yielded when none are closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Services;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlSystemCloseOutExporter : IXmlElementExporter
    {
        private readonly ISystemCloseOutRepository repository;
        private readonly IBalanceReportGenerator balanceReportGenerator;

        public XmlSystemCloseOutExporter(ISystemCloseOutRepository repository, IBalanceReportGenerator balanceReportGenerator)
        {
            this.repository = repository;
            this.balanceReportGenerator = balanceReportGenerator;
        }

        public IEnumerable<XElement> Export(DateTime businessDay)
        {
            // The same date is passed as both bounds of GetBetween.
            IEnumerable<SystemCloseOut> systemCloseOuts = repository.GetBetween(businessDay, businessDay);
            // ToArray fixes the filtered set, so Any and the query below do not filter again.
            var closeOuts = systemCloseOuts.Where(x => !x.IsOpened).ToArray();
            if (closeOuts.Any())
            {
                // A balance report is generated per close-out while the XElement is built from the
                // query, using that close-out's CloserUser.
                yield return new XElement("SystemCloseOuts",
                   from closeOut in closeOuts
                   select XmlExportFormatter.ToXElementUsing(closeOut, balanceReportGenerator.GenerateSystem(closeOut, closeOut.CloserUser)));
            }
        }
    }
}
