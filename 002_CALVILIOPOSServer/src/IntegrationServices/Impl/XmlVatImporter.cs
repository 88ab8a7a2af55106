/*
 * Imports VAT rates from the "Vats" element, reading every field as required. SaveItem creates a
 * missing Vat with the imported Id through Replicate, then overwrites its name, rates and enabled
 * flag, flushes it and evicts it from the session.
 */
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Server.Extensions;
using CALVILIO.POS.Infrastructure.System.Impl;
using NHibernate;
using System;
using System.Xml.Linq;
using CALVILIO.Stack.Persistence;
using log4net;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
	public class XmlVatImporter : XmlElementImporter<XmlVatImporter.XVat>
	{
		public class XVat
		{
			public int Id { get; set; }
			public string Name { get; set; }
			public decimal VatRate { get; set; }
			public decimal SurchargeRate { get; set; }
			public Boolean Enabled { get; set; }
		}


		public XmlVatImporter(IXsdValidator validator, ILog logger)
			: base(validator, logger)
		{
		}

		protected override string ElementName
		{
			get { return "Vats"; }
		}

		protected override XmlVatImporter.XVat GetItem(XElement element)
		{
			return new XVat()
			{
				Id = element.Required<int>("Id"),
				Name = element.Required<string>("Name"),
				VatRate = element.Required<decimal>("VatRate"),
				SurchargeRate = element.Required<decimal>("SurchargeRate"),
				Enabled = element.Required<Boolean>("Enabled")
			};
		}

		/// <summary>
		/// Every field is always overwritten, because none is optional. Replicate with
		/// ReplicationMode.Exception throws if a row with that Id already exists, and Flush
		/// precedes Evict so the changes are written before the Vat is detached.
		/// </summary>
		protected override void SaveItem(XmlVatImporter.XVat xInvoice, GlobalData @global)
		{
			Vat vat = UnitOfWork.CurrentSession.Get<Vat>(xInvoice.Id);

			if (vat == null)
			{
				vat = new Vat(xInvoice.Id, xInvoice.Name, xInvoice.VatRate, xInvoice.SurchargeRate);
				UnitOfWork.CurrentSession.Replicate(vat, ReplicationMode.Exception);
			}

			vat.Name = xInvoice.Name;
			vat.VatRate = xInvoice.VatRate;
			vat.SurchargeRate = xInvoice.SurchargeRate;
			vat.Enabled = xInvoice.Enabled;

			UnitOfWork.CurrentSession.Flush();
			UnitOfWork.CurrentSession.Evict(vat);
		}

		protected override string FormatErrorMessage(XmlVatImporter.XVat item)
		{
			return Localize.Text(Res.Msg.MSG_ERROR_WHILE_IMPORTING_VAT, item.Id, item.Name);
		}

		protected override Func<XmlVatImporter.XVat, dynamic> SortExpression
		{
			// Items are keyed by Id, unlike the deletion-date keys of the customer and family
			// importers.
			get { return x => x.Id; }
		}
	}
}
