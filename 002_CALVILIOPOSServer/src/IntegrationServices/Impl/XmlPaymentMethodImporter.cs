/*
 * Imports payment methods from PaymentMethods XML elements through the XmlElementImporter base.
 * GetItem turns each element into an XPaymentMethod, where Id and Name are required and every flag
 * and the deletion date are optional. SaveItem creates or updates the PaymentMethod with that id
 * and copies only the values that were present. AfterSaveItems fails the import when more than one
 * stored method is marked as a refund voucher. The sort key orders items by deletion date, with
 * undated items last.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Extensions;
using CALVILIO.POS.Infrastructure.Log;

using log4net;
using NHibernate.Linq;
using System.Xml.Linq;
using CALVILIO.POS.Common.Localization;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Infrastructure.System.Impl;
using CALVILIO.Stack.Persistence;
using CALVILIO.Common;

#endregion

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlPaymentMethodImporter : XmlElementImporter<XmlPaymentMethodImporter.XPaymentMethod>
    {
        /// <summary>
        /// The parsed form of one element; the XOptional wrappers let SaveItem tell an absent flag,
        /// which leaves the stored value alone, from one that was given.
        /// </summary>
        public class XPaymentMethod
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public XOptional<bool> GiveChange { get; set; }
            public XOptional<bool> IncludeInBalance { get; set; }
            public XOptional<bool> OpenCashDrawer { get; set; }
            public XOptional<bool> RegisterTip { get; set; }
            public XOptional<bool> AllowExtraInformation { get; set; }
            public XOptional<bool> IsValidForRefund { get; set; }
            public XOptional<bool> IsRefundVoucher { get; set; }
            public XOptional<DateTime> DeletionDate { get; set; }
            public XOptional<bool> AllowOverPaid { get; set; }
        }
                
        public XmlPaymentMethodImporter(IXsdValidator validator, ILog logger) : base(validator, logger) {}
        
        protected override string ElementName
        {
            get { return "PaymentMethods"; }
        }

        protected override string FormatErrorMessage(XPaymentMethod item)
        {
            return Localize.Text(Res.Msg.MSG_ERROR_WHILE_IMPORTING_PAYMENT_METHOD, item.Id, item.Name);
        }

        protected override XPaymentMethod GetItem(XElement element)
        {          
            return new XPaymentMethod
            {
                Id = element.Required<int>("Id"),
                Name = element.Required<string>("Name"),
                GiveChange = element.Optional<bool>("GiveChange"),
                IncludeInBalance = element.Optional<bool>("IncludeInBalance"),
                OpenCashDrawer = element.Optional<bool>("OpenCashDrawer"),
                RegisterTip = element.Optional<bool>("RegisterTip"),
                AllowOverPaid = element.Optional<bool>("AllowOverPaid"),
                IsValidForRefund = element.Optional<bool>("IsValidForRefund"),
                IsRefundVoucher = element.Optional<bool>("IsRefundVoucher"),
                AllowExtraInformation = element.Optional<bool>("AllowExtraInformation"),
                DeletionDate = element.Optional<DateTime>("DeletionDate"),
            };
        }

        protected override XmlImportResult AfterSaveItems(IEnumerable<XPaymentMethod> items, GlobalData global)
        {
            // Adenda: Evitar (en lo posible) que el usuario de la oficina importe dos o más medios de pago con el flag para imprimir en ticket 
            var refundVouchers = UnitOfWork.CurrentSession.Query<PaymentMethod>().Where(x => x.IsRefundVoucher).Select(x => x.Name).ToArray();
            if (refundVouchers.Length > 1) 
            {
                return XmlImportResult.Failure(Localize.Text(Res.Msg.MGS_CAN_IMPORT_MORE_THAN_ONE_PAYMENT_METHO_WHICH_PRINTS_REFUND_VOUCHER, string.Join(", ", refundVouchers)));
            }

            return XmlImportResult.Valid();
        }

        protected override Func<XPaymentMethod, object> SortExpression
        {
            // Items with a present, non-null deletion date sort by that date; the rest get
            // DateTime.MaxValue, so any dated item comes before one with no DeletionDate.
            get { return x => x.DeletionDate.IsPresent && x.DeletionDate.HasValue ? x.DeletionDate.Value : DateTime.MaxValue; }
        }

        protected override void SaveItem(XPaymentMethod xInvoice, GlobalData global)
        {
            // Id 1 is always refused with the localized message for the cash payment method.
            if (xInvoice.Id == 1)
            {
                throw new ArgumentException(Localize.Text(Res.Msg.MSG_CASH_PAYMENT_METHOD_CANNOT_BE_IMPORTED));
            }

            var method = UnitOfWork.CurrentSession.Get<PaymentMethod>(xInvoice.Id);

            // A new method gets these defaults before the imported flags are applied, so a new
            // item without GiveChange still ends up with GiveChange true.
            if (method == null)
            {
                // The id is taken from the XML instead of being generated.
                method = new PaymentMethod(xInvoice.Name).SetIdFromIntegrationServices(xInvoice.Id);

                UpdateDeletionDate(method, xInvoice.DeletionDate);

                method.AllowOverPaid = true;
                method.AllowExtraInformation = false;
                method.GiveChange = true;
                method.IncludeInBalance = false;
                method.OpenCashDrawer = true;
                method.IsValidForRefund = false;
                method.IsRefundVoucher = false;

                // Replicate inserts the row with the given id; ReplicationMode.Exception makes
                // NHibernate throw rather than overwrite if a row with that id already exists.
                UnitOfWork.CurrentSession.Replicate(method, NHibernate.ReplicationMode.Exception);
            }

            method.Name = xInvoice.Name;

            // This runs for new and existing methods alike, so a new method receives the deletion
            // date twice with the same value.
            UpdateDeletionDate(method, xInvoice.DeletionDate);

            // Each IfPresent writes only when the element carried the flag; an absent flag keeps
            // the stored value or the new-method default.
            xInvoice.AllowExtraInformation.IfPresent(x => method.AllowExtraInformation = x);
            xInvoice.IsValidForRefund.IfPresent(x => method.IsValidForRefund = x);
            xInvoice.AllowOverPaid.IfPresent(x => method.AllowOverPaid = x);
            xInvoice.GiveChange.IfPresent(x => method.GiveChange = x);
            xInvoice.IncludeInBalance.IfPresent(x => method.IncludeInBalance = x);
            xInvoice.OpenCashDrawer.IfPresent(x => method.OpenCashDrawer = x);
            xInvoice.IsRefundVoucher.IfPresent(x => method.IsRefundVoucher = x);

            // Flush writes the changes now, and Evict detaches the entity so that later work in
            // the same session does not keep tracking it.
            UnitOfWork.CurrentSession.Flush();
            UnitOfWork.CurrentSession.Evict(method);
        }
    }
}
