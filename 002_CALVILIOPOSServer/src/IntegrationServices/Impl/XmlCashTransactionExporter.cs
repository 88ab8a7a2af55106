/*
 * Exports a single business day's cash transactions as one CashTransactions XML element, passing
 * the same day as both range bounds to the repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CALVILIO.POS.Domain.Repositories;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlCashTransactionExporter : IXmlElementExporter
    {
        private readonly ICashTransactionRepository repository;

        public XmlCashTransactionExporter(ICashTransactionRepository repository)
        {
            this.repository = repository;
        }

        public IEnumerable<XElement> Export(DateTime businessDay)
        {
            var transactions = repository.FindBetweenBusinessDay(businessDay, businessDay).ToArray();
            // A day with no transactions yields no element at all, rather than an empty
            // CashTransactions wrapper.
            if(transactions.Any())
            {
                yield return new XElement("CashTransactions", transactions.Select(XmlExportFormatter.ToXElement));
            }
        }
    }
}
