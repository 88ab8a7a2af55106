/*
 * Turns POS domain objects into LINQ to XML elements for export: catalogue data, customers, users,
 * payment methods, offers, sales documents and close-outs. Public ToXElement extension overloads
 * build the top-level element for each entity. They hand nested parts to private helpers for
 * lines, payments, offer references, totals and the strategy-specific body of an offer. Shared
 * helpers write numbers with invariant culture and fixed decimals, dates and times with fixed
 * patterns, and colours as #RRGGBB. The sales order, delivery note and invoice exports also query
 * UnitOfWork.CurrentSession to work out status, find the related sales order and load line
 * products.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using CALVILIO.Common.DBC;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Ordering;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Common.Offers;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.Stack.Persistence;

using Pos = CALVILIO.POS.Domain.Restaurant.Pos;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
	/// <summary>
	/// Holds no state: every member is a static extension or helper that returns a new XElement or
	/// string, so callers can nest the results inside a larger export document.
	/// </summary>
	public static class XmlExportFormatter
	{
		/// <summary>
		/// Writes one Color child for each value returned by GetValues, turning its colour into a
		/// #RRGGBB string with the private Color helper.
		/// </summary>
		public static XElement ToXElement(this ColorGroup colorGroup)
		{
			XElement result = new XElement("ColorGroup",
				new XAttribute("Id", colorGroup.Id),
				new XAttribute("Name", colorGroup.Name));
				
			result.Add(colorGroup.GetValues().Select(color => new XElement("Color",
					new XAttribute("Id", color.Id),
					new XAttribute("Name", color.Name),
					new XAttribute("Value", color.Value.ToXmlString()))));
	
			// DeletionDate is added only for deleted groups, so a missing attribute marks a live
			// group; most entity overloads below follow the same pattern.
			if (colorGroup.IsDeleted)
			{
				result.Add(new XAttribute("DeletionDate", colorGroup.DeletionDate.ToXmlDateTime()));
			}
	
			return result;
		}

		/// <summary>
		/// Builds the full SalesOrder export: header attributes, customer, Pos, user and price
		/// list, then notes, lines, discounts, payments, offer references and totals.
		/// sizeAndColorIsEnabled is passed to each line and only controls whether size and colour
		/// attributes are written. Status comes from GetStatus, which may hit the database and can
		/// throw.
		/// </summary>
		public static XElement ToXElement(this SalesOrder order, bool sizeAndColorIsEnabled)
		{
			// VatIncluded is true only when the ticket type is WithTax; any other ticket type
			// writes false.
			XElement result = new XElement("SalesOrder",
				new XAttribute("Serie", order.SerialNumber.SerieName),
				new XAttribute("Number", order.SerialNumber.Number),
				new XAttribute("VatIncluded", order.Ticket.TicketType == TicketType.WithTax),
				new XAttribute("BusinessDay", order.BusinessDay.ToXmlDate()),
				new XAttribute("Date", order.Date.ToXmlDateTime()),
				new XAttribute("DeliveryDate", order.DeliveryDate.ToXmlDate()),
				new XAttribute("Status", GetStatus(order)),
				order.Customer.ToXElement(),
				new XElement("Pos",
					new XAttribute("Id", order.Pos.Id),
					new XAttribute("Name", order.Pos.Name)),
			    new XElement("User",
					new XAttribute("Id", order.User.Id),
					new XAttribute("Name", order.User.Name)),
			    new XElement("PriceList",
			    	new XAttribute("Id", order.Ticket.PriceList.Id),
			    	new XAttribute("Name", order.Ticket.PriceList.Name)));

			// Notes go into a CDATA section, so their text keeps its line breaks and markup
			// characters instead of being escaped as an attribute value.
			result.Add(new XElement("Notes", new XCData(order.Notes)));

			// Each line is rendered against the order's ticket as the IInvoiceItem, so a line's
			// Index is its position in that ticket's Lines.
			result.Add(new XElement("Lines",
			                      	from x in order.Ticket.Lines
			                      	select x.ToXElement(order.Ticket, sizeAndColorIsEnabled)));

			// The rate uses four decimals and the cash discount two; for example 0.125 becomes
			// "0.1250" and 5 becomes "5.00".
			result.Add(new XElement("Discounts",
					new XAttribute("DiscountRate", order.Ticket.DiscountRate.ToXmlString("F4")),
					new XAttribute("CashDiscount", order.Ticket.CashDiscount.ToXmlString("F2"))));

			result.Add(new XElement("Payments", from p in order.Payments select p.ToXElement()));

			// Offers appear only as Id references through the private one-argument Offer overload,
			// not as the full offer definition.
			result.Add(new XElement("Offers", from x in order.Offers select x.ToXElement()));

			result.Add(order.Ticket.TotalsToXElement());

			return result;
		}

		/// <summary>
		/// Works out status in a fixed order. An unfrozen order is Pending. A frozen order whose
		/// ticket has an InvoiceItem row is Invoiced; failing that, one with a Cancellation row is
		/// Cancelled. The invoice check runs first, so a ticket with both rows reports Invoiced. A
		/// frozen order with neither throws ArgumentException with a localized message naming the
		/// serial number, which stops the whole order export.
		/// </summary>
		private static string GetStatus(SalesOrder order)
		{
			if (!order.IsFrozen)
			{
				return "Pending";
			}

			// The raw SQL selects the constant 1, so a null result means no row matched and
			// HasValue alone says whether the ticket is invoiced.
			bool orderIsInvoiced = UnitOfWork.CurrentSession.CreateSQLQuery("select 1 from InvoiceItem where TicketId = :ticketId")
				.SetParameter("ticketId", order.Ticket.Id)
				.UniqueResult<Nullable<int>>().HasValue;

			if (orderIsInvoiced)
			{
				return "Invoiced";
			}

			bool orderIsCancelled = UnitOfWork.CurrentSession.CreateSQLQuery("select 1 from Cancellation where TicketId = :ticketId")
				.SetParameter("ticketId", order.Ticket.Id)
				.UniqueResult<Nullable<int>>().HasValue;

			if(orderIsCancelled)
			{
				return "Cancelled";
			}

			throw new ArgumentException(Localize.Text(Res.Msg.MSG_SALES_ORDER_INVALID_STATUS_TO_EXPORT, order.SerialNumber));
		}

		/// <summary>
		/// Writes the offer's date range, its daily HH:mm window and seven weekday flags, then one
		/// strategy body chosen by offer type. priceLists is read only by the fixed-price branch.
		/// </summary>
		public static XElement ToXElement(this Offer offer, IEnumerable<PriceList> priceLists)
		{
			XElement result = new XElement("Offer",
				new XAttribute("Id", offer.Id),
				new XAttribute("Name", offer.Name),
				new XAttribute("Code", offer.Code),
				new XAttribute("ApplicationMode", offer.ApplicationMode),
				new XAttribute("FromDate", offer.FromDate.ToXmlDate()),
				new XAttribute("ToDate", offer.ToDate.ToXmlDate()),
				new XAttribute("StartTime", offer.Schedule.StartTime.ToXmlTime()),
				new XAttribute("EndTime", offer.Schedule.EndTime.ToXmlTime()),
				new XAttribute("ApplyOnMonday", offer.Schedule.Monday),
				new XAttribute("ApplyOnTuesday", offer.Schedule.Tuesday),
				new XAttribute("ApplyOnWednesday", offer.Schedule.Wednesday),
				new XAttribute("ApplyOnThursday", offer.Schedule.Thursday),
				new XAttribute("ApplyOnFriday", offer.Schedule.Friday),
				new XAttribute("ApplyOnSaturday", offer.Schedule.Saturday),
				new XAttribute("ApplyOnSunday", offer.Schedule.Sunday));

			// DirectDiscount maps to a Discount body and FixedPrice to a FixedPrice body; every
			// other type falls to Custom, which reads the strategy as a PackStrategy.
			switch (offer.Type)
			{
				case OfferType.DirectDiscount:
					result.Add(offer.Strategy.ToDirectDiscountElement());
					break;
				case OfferType.FixedPrice:
					result.Add(offer.Strategy.ToFixedPriceElement(priceLists));
					break;
				default:
					result.Add(offer.Strategy.ToCustomElement());
					break;
			}

			if (offer.IsDeleted)
			{
				result.Add(new XAttribute("DeletionDate", offer.DeletionDate.ToXmlDateTime()));
			}

			return result;
		}

		/// <summary>
		/// Nests a Products element, with the discount rate, the required quantity and one Product
		/// Id child per product, inside Discount. The rate goes through XAttribute's own
		/// conversion, not the fixed-decimal helper.
		/// </summary>
		private static XElement ToDirectDiscountElement(this IOfferStrategy strategy)
		{
			DiscountStrategy discountStrategy = strategy.As<DiscountStrategy>();

			XElement products = new XElement("Products",
					new XAttribute("DiscountRate", discountStrategy.DiscountRate),
					new XAttribute("RequiredQuantity", discountStrategy.RequiredQuantity));
			products.Add(from id in discountStrategy.ProductIds select new XElement("Product", new XAttribute("Id", id)));

			return new XElement("Discount", products);
		}

		/// <summary>
		/// Source products carry the quantity needed to trigger the pack. Target products carry the
		/// maximum discounted quantity and the discount rate. Each side lists its product ids as
		/// Product children.
		/// </summary>
		private static XElement ToCustomElement(this IOfferStrategy strategy)
		{
			PackStrategy packStrategy = strategy.As<PackStrategy>();

			XElement sourceProducts = new XElement("SourceProducts",
					 new XAttribute("RequiredQuantity", packStrategy.RequiredSourceQuantity));
			sourceProducts.Add(from id in packStrategy.SourceProductIds select new XElement("Product", new XAttribute("Id", id)));

			XElement targetProducts = new XElement("TargetProducts",
					 new XAttribute("MaxQuantity", packStrategy.MaxTargetQuantity),
					 new XAttribute("DiscountRate", packStrategy.TargetDiscountRate));
			targetProducts.Add(from id in packStrategy.TargetProductIds select new XElement("Product", new XAttribute("Id", id)));

			return new XElement("Custom", sourceProducts, targetProducts);
		}

		/// <summary>
		/// Lists the products and required quantity, then one Price per price list that has a fixed
		/// price set.
		/// </summary>
		private static XElement ToFixedPriceElement(this IOfferStrategy strategy, IEnumerable<PriceList> priceLists)
		{
			FixedPriceStrategy fixedPrice = strategy.As<FixedPriceStrategy>();

			XElement products = new XElement("Products", new XAttribute("RequiredQuantity", fixedPrice.RequiredQuantity));
			products.Add(from id in fixedPrice.ProductIds select new XElement("Product", new XAttribute("Id", id)));

			// Price lists with no value from GetPrice are left out; for example, given lists 1, 2
			// and 3 with prices only on 1 and 3, two Price children are written. GetPrice is
			// called twice per kept list, once to filter and once to read the value.
			XElement prices = new XElement("Prices",
			    from pl in priceLists
			    where fixedPrice.GetPrice(pl.Id).HasValue
			    select new XElement("Price",
			                        new XAttribute("PriceListId", pl.Id),
			                        new XAttribute("Value", fixedPrice.GetPrice(pl.Id).Value)));

			return new XElement("FixedPrice", products, prices);
		}

		/// <summary>
		/// Follows the ColorGroup layout, but each Size child has only Id and Name.
		/// </summary>
		public static XElement ToXElement(this SizeGroup sizeGroup)
		{
			XElement result = new XElement("SizeGroup",
				new XAttribute("Id", sizeGroup.Id),
				new XAttribute("Name", sizeGroup.Name));

			result.Add(sizeGroup.GetValues().Select(size => new XElement("Size",
					new XAttribute("Id", size.Id),
					new XAttribute("Name", size.Name))));

			if (sizeGroup.IsDeleted)
			{
				result.Add(new XAttribute("DeletionDate", sizeGroup.DeletionDate.ToXmlDateTime()));
			}

			return result;
		}

		/// <summary>
		/// Each flag is written as a boolean attribute; DeletionDate is added only for deleted
		/// methods.
		/// </summary>
		public static XElement ToXElement(this PaymentMethod method)
		{
			XElement result = new XElement("PaymentMethod",
				new XAttribute("Id", method.Id),
				new XAttribute("Name", method.Name),
				new XAttribute("GiveChange", method.GiveChange),
				new XAttribute("IncludeInBalance", method.IncludeInBalance),
				new XAttribute("OpenCashDrawer", method.OpenCashDrawer),
				new XAttribute("AllowOverPaid", method.AllowOverPaid),
				new XAttribute("IsValidForRefund",method.IsValidForRefund),
				new XAttribute("IsRefundVoucher", method.IsRefundVoucher),
			new XAttribute("AllowExtraInformation", method.AllowExtraInformation));

			if (method.IsDeleted)
			{
				result.Add(new XAttribute("DeletionDate", method.DeletionDate.ToXmlDateTime()));
			}

			return result;
		}

		/// <summary>
		/// Uses the DocumentType enum member's name as the element name, so each document type gets
		/// its own tag and renaming a member changes the exported tag.
		/// </summary>
		public static XElement ToXElement(this Serie serie)
		{
			return new XElement(serie.DocumentType.ToString(),
		                       new XAttribute("Name", serie.Name),
		                       new XAttribute("LastNumber", serie.LastNumber));
		}

		/// <summary>
		/// A regular barcode carries only Value; any other barcode also names the size and colour
		/// it stands for through the Ids of its Size and Color.
		/// </summary>
		private static XElement ToXElement(this ProductBarcode barcode)
		{
			XElement result = new XElement("Barcode");
			result.Add(new XAttribute("Value", barcode.Value));
			if (!barcode.IsRegular)
			{
				result.Add(new XAttribute("SizeId", barcode.Size.Id));
				result.Add(new XAttribute("ColorId", barcode.Color.Id));
			}
			return result;
		}

		/// <summary>
		/// Writes the product with its group references, an optional display order, all barcodes,
		/// one price per price list that contains the product, and its cost price.
		/// </summary>
		public static XElement ToXElement(this Product product, IEnumerable<PriceList> priceLists, int? order)
		{
			// Family, SizeGroup and ColorGroup are compared with their Null sentinel objects, and
			// a sentinel yields an empty string instead of an Id.
			XElement result = new XElement("Product",
				new XAttribute("Id", product.Id),
				new XAttribute("Name", product.Name),
				new XAttribute("ButtonText", product.Style.Text),
				new XAttribute("Color", product.Style.BackColor.ToXmlString()),
				new XAttribute("FamilyId", (product.Family == Family.Null) ? "" : product.Family.Id.ToString()),
				new XAttribute("UseAsDirectSale", product.UseAsDirectSale),
				new XAttribute("VatId", product.Vat.Id),
				new XAttribute("Saleable", product.Saleable),
				new XAttribute("IsSoldByWeight", product.IsSoldByWeight),
				new XAttribute("PrintWhenPriceIsZero", product.PrintMode == ProductPrintMode.Always),
				new XAttribute("SizeGroupId", product.SizeGroup == SizeGroup.Null ? "" : product.SizeGroup.Id.ToString()),
				new XAttribute("ColorGroupId", product.ColorGroup == ColorGroup.Null ? "" : product.ColorGroup.Id.ToString()));

			// order is nullable; when it has no value the Order attribute is omitted rather than
			// written empty.
			if (order.HasValue)
			{
				result.Add(new XAttribute("Order", order.ToString()));
			}

			var barcodes = product.GetAllBarcodes().ToArray();
			// The method group binds to the private ProductBarcode overload. The Barcodes element
			// is always written, and it stays empty when the product has no barcodes.
			result.Add(new XElement("Barcodes", barcodes.Select(ToXElement)));

			if (product.IsDeleted)
			{
				result.Add(new XAttribute("DeletionDate", product.DeletionDate.ToXmlDateTime()));
			}

			// Price lists for which HasProduct is false are skipped; prices are written with two
			// decimals in invariant culture.
			var prices = from pl in priceLists where pl.HasProduct(product.Id) select
			             	new XElement("Price", 
			             	             new XAttribute("PriceListId", pl.Id), 
			             	             new XAttribute("Price", pl.GetPrice(product.Id).ToXmlString("F2")));

			result.Add(new XElement("Prices", prices));

			// CostPrice uses XAttribute's own decimal conversion rather than the F2 helper, so its
			// number of decimals is not fixed.
			result.Add(new XAttribute("CostPrice", product.CostPrice));

			return result;
		}

		/// <summary>
		/// VatIncluded follows the same WithTax test as document exports.
		/// </summary>
		public static XElement ToXElement(this PriceList priceList)
		{
			XElement result = new XElement("PriceList",
				new XAttribute("Id", priceList.Id),
				new XAttribute("Name", priceList.Name),
			new XAttribute("VatIncluded", priceList.TicketType == TicketType.WithTax));

			if (priceList.IsDeleted)
			{
				result.Add(new XAttribute("DeletionDate", priceList.DeletionDate.ToXmlDateTime()));
			}

			return result;
		}

		/// <summary>
		/// The display order comes from the caller; ParentFamilyId is empty when the parent is the
		/// Family.Null sentinel.
		/// </summary>
		public static XElement ToXElement(this Family family, int order)
		{
			XElement result = new XElement("Family",
				new XAttribute("Id", family.Id),
				new XAttribute("Name", family.Name),
				new XAttribute("ShowInPos", family.ShowInPos),
				new XAttribute("ButtonText", family.Style.Text),
				new XAttribute("Color", family.Style.BackColor.ToXmlString()),
				new XAttribute("ParentFamilyId", family.ParentFamily == Family.Null ? "" : family.ParentFamily.Id.ToString()),
				new XAttribute("Order", order));

			if (family.IsDeleted)
			{
				result.Add(new XAttribute("DeletionDate", family.DeletionDate.ToXmlDateTime()));
			}

			return result;
		}

		/// <summary>
		/// Both rates are written with three decimals, for example 21 becomes "21.000".
		/// </summary>
		public static XElement ToXElement(this Vat vat)
		{
			XElement result = new XElement("Vat",
				new XAttribute("Id", vat.Id),
				new XAttribute("Name", vat.Name),
				new XAttribute("VatRate", vat.VatRate.ToXmlString("F3")),
				new XAttribute("SurchargeRate", vat.SurchargeRate.ToXmlString("F3")),
				new XAttribute("Enabled", vat.Enabled));
			return result;
		}

		/// <summary>
		/// Full customer record for the catalogue export. Documents use the shorter BuyerCustomer
		/// overload instead.
		/// </summary>
		public static XElement ToXElement(this Customer customer)
		{
			XElement result = new XElement("Customer",
				new XAttribute("Id", customer.Id),
				new XAttribute("FiscalName", customer.FiscalName),
				new XAttribute("BusinessName", customer.BusinessName),
				new XAttribute("Cif", customer.Cif),
				new XAttribute("Street", customer.Address.Street),
				new XAttribute("City", customer.Address.City),
				new XAttribute("Region", customer.Address.Region),
				new XAttribute("ZipCode", customer.Address.ZipCode),
				new XAttribute("ApplySurcharge", customer.ApplySurcharge),
				new XAttribute("DiscountRate", customer.DiscountRate.ToXmlString("F3")),
				new XAttribute("CardNumber", customer.CardNumber ?? ""));

			// Linked offers are exported only as Id references.
			var offers = customer.Offers;
			result.Add(new XElement("Offers", from x in offers select new XElement("Offer", new XAttribute("Id", x.Id))));

			if (customer.IsDeleted)
			{
				result.Add(new XAttribute("DeletionDate", customer.DeletionDate.ToXmlDateTime()));
			}

			return result;
		}

		public static XElement ToXElement(this User user)
		{
			XElement result = new XElement("User",
				new XAttribute("Id", user.Id),
				new XAttribute("Name", user.Name),
				new XAttribute("Password", user.Password),
				new XAttribute("ButtonText", user.Style.Text),
				new XAttribute("Color", user.Style.BackColor.ToXmlString()),
				new XAttribute("Profile", user.Profile.Name),
				new XAttribute("CardNumber", user.CardNumber));

			if (user.IsDeleted)
			{
				result.Add(new XAttribute("DeletionDate", user.DeletionDate.ToXmlDateTime()));
			}

			return result;
		}

		/// <summary>
		/// The transaction's Provider is written under the attribute name Supplier; Amount uses two
		/// decimals.
		/// </summary>
		public static XElement ToXElement(this CashTransaction cashTransaction)
		{
			XElement result = new XElement("CashTransaction",
				new XAttribute("Id", cashTransaction.Id),
				new XAttribute("PosId", cashTransaction.Pos.Id),
				new XAttribute("UserId", cashTransaction.User.Id),
				new XAttribute("BusinessDay", cashTransaction.BusinessDay.ToXmlDate()),
				new XAttribute("Date", cashTransaction.Date.ToXmlDateTime()),
				new XAttribute("Amount", cashTransaction.Amount.ToXmlString("F2")),
				new XAttribute("Supplier", cashTransaction.Provider),
				new XAttribute("Description", cashTransaction.Description));
			return result;
		}

		/// <summary>
		/// Follows the SalesOrder export, with one extra element: a reference to the sales order
		/// that shares this note's ticket, when there is one.
		/// </summary>
		public static XElement ToXElement(this DeliveryNote note, bool sizeAndColorIsEnabled)
		{
			XElement result = new XElement("DeliveryNote",
				new XAttribute("Serie", note.SerialNumber.SerieName),
				new XAttribute("Number", note.SerialNumber.Number),
				new XAttribute("VatIncluded", note.TicketType == TicketType.WithTax),
				new XAttribute("BusinessDay", note.BusinessDay.ToXmlDate()),
				new XAttribute("Date", note.CreationDate.ToXmlDateTime()),
				new XAttribute("Status", GetStatus(note)),
				note.Customer.ToXElement(),
				new XElement("Pos",
					new XAttribute("Id", note.Pos.Id),
					new XAttribute("Name", note.Pos.Name)),
			   new XElement("User",
					new XAttribute("Id", note.User.Id),
					new XAttribute("Name", note.User.Name)),
			   new XElement("PriceList",
			   	new XAttribute("Id", note.Ticket.PriceList.Id),
			   	new XAttribute("Name", note.Ticket.PriceList.Name)));

			// Looks up the sales order by the note's ticket Id; the reference is added only when
			// one is found.
			SalesOrder order = GetSalesOrderBy(note.Ticket);
			if (order != null)
			{
				result.Add(new XElement("RelatedSalesOrder",
				                        new XAttribute("Serie", order.SerialNumber.SerieName),
				                        new XAttribute("Number", order.SerialNumber.Number)));
			}

			result.Add(new XElement("Notes", new XCData(note.Notes)));

			// Lines are rendered against the note itself as the IInvoiceItem, so each Index is the
			// line's position in the note's Lines.
			result.Add(new XElement("Lines",
			                      	from x in note.Ticket.Lines
			                      	select x.ToXElement(note, sizeAndColorIsEnabled)));

			result.Add(new XElement("Discounts",
					new XAttribute("DiscountRate", note.Ticket.DiscountRate.ToXmlString("F4")),
					new XAttribute("CashDiscount", note.Ticket.CashDiscount.ToXmlString("F2"))));

			result.Add(new XElement("Payments", from p in note.Payments select p.ToXElement()));

			result.Add(new XElement("Offers", from x in note.Offers select x.ToXElement()));

			result.Add(note.Ticket.TotalsToXElement());

			return result;
		}

		/// <summary>
		/// An unfrozen note is Pending. A frozen note counts as Invoiced only when an InvoiceItem
		/// row of type 'D' points at it; any other frozen note is reported as Cancelled. Unlike the
		/// SalesOrder version, this one never throws and never reads the Cancellation table.
		/// </summary>
		private static string GetStatus(DeliveryNote note)
		{
			if (!note.IsFrozen)
			{
				return "Pending";
			}

			// Matches the note's own Id with item type 'D', not the ticket Id that the SalesOrder
			// query uses.
			bool noteIsInvoiced = UnitOfWork.CurrentSession.CreateSQLQuery("select 1 from InvoiceItem where ItemId = :noteId and ItemType = 'D'")
				.SetParameter("noteId", note.Id)
				.UniqueResult<Nullable<int>>().HasValue;

			if (!noteIsInvoiced)
			{
				return "Cancelled";
			}

			return "Invoiced";
		}

		/// <summary>
		/// Writes the invoice header, an optional customer, Pos and user, an optional reference to
		/// a related invoice, one Item per invoice item, payments and totals.
		/// </summary>
		public static XElement ToXElement(this Invoice invoice, bool sizeAndColorIsEnabled)
		{
			XElement result = new XElement("Invoice",
				new XAttribute("Serie", invoice.SerialNumber.SerieName),
				new XAttribute("Number", invoice.SerialNumber.Number),
				new XAttribute("BusinessDay", invoice.BusinessDay.ToXmlDate()),
				new XAttribute("VatIncluded", invoice.TicketType == TicketType.WithTax),
				new XAttribute("PrintCount", invoice.PrintCount),
				new XAttribute("Date", invoice.CreationDate.ToXmlDateTime()));

			// The Customer element is omitted entirely when the invoice has no customer.
			if (invoice.Customer != null)
			{
				result.Add(invoice.Customer.ToXElement());
			}

			result.Add(new XElement("Pos",
					new XAttribute("Id", invoice.Pos.Id),
					new XAttribute("Name", invoice.Pos.Name)),
			    new XElement("User",
					new XAttribute("Id", invoice.User.Id),
					new XAttribute("Name", invoice.User.Name)));

			// Only the related invoice's Serie and Number are written, as a reference.
			if (invoice.RelatedInvoice != null)
			{
				result.Add(new XElement("RelatedInvoice",
					new XAttribute("Serie", invoice.RelatedInvoice.SerialNumber.SerieName),
					new XAttribute("Number", invoice.RelatedInvoice.SerialNumber.Number)));
			}

			// Each item is built by InvoiceItems, which only accepts Ticket or DeliveryNote
			// content.
			result.Add(new XElement("InvoiceItems",
			                      	from x in invoice.Items
			                      	select InvoiceItems(invoice, x, sizeAndColorIsEnabled)));

			result.Add(new XElement("Payments", from p in invoice.Payments select p.ToXElement()));

			result.Add(invoice.InvoiceTotalsToXElement());

			return result;
		}

		/// <summary>
		/// Renders one invoice item as a full document block. For Ticket content the Pos and user
		/// come from the invoice; for DeliveryNote content they come from the note itself. The date
		/// and serial attributes also depend on the content type.
		/// </summary>
		private static XElement InvoiceItems(Invoice invoice, IInvoiceItem item, bool sizeAndColorIsEnabled)
		{
			// Precondition: any other content type fails here before any element is built.
			Check.Require(invoice.ContentType.IsIn(InvoiceContentType.Ticket, InvoiceContentType.DeliveryNote));

			Pos pos = invoice.ContentType == InvoiceContentType.Ticket ? invoice.Pos : item.As<DeliveryNote>().Pos;
			User user = invoice.ContentType == InvoiceContentType.Ticket ? invoice.User : item.As<DeliveryNote>().User;

			// The ticket is chosen by the item's runtime type, separately from ContentType. A
			// Ticket item is used directly; anything else is read as a DeliveryNote and its Ticket
			// is taken.
			bool iteminIsTicket = item is Ticket;
			var ticket = iteminIsTicket ? item.As<Ticket>() : item.As<DeliveryNote>().Ticket;

			XElement result = new XElement("Item",
				new XAttribute("ContentType", invoice.ContentType == InvoiceContentType.Ticket ? "T" : "D"),
				new XAttribute("BusinessDay", ticket.BusinessDay.ToXmlDate()),
				new XAttribute("VatIncluded", item.TicketType == TicketType.WithTax),
				new XElement("Pos",
					new XAttribute("Id", pos.Id),
					new XAttribute("Name", pos.Name)),
				new XElement("User",
			    	new XAttribute("Id", user.Id),
				    new XAttribute("Name", user.Name)),
				new XElement("PriceList",
		    	 	new XAttribute("Id", ticket.PriceList.Id),
		    	 	new XAttribute("Name", ticket.PriceList.Name)));

			// Ticket content is dated by the ticket's FrozenDate. Delivery note content uses the
			// note's CreationDate and adds its Serie and Number.
			if (invoice.ContentType == InvoiceContentType.Ticket)
			{
				result.Add(new XAttribute("Date", ticket.FrozenDate.ToXmlDateTime()));
			}
			else
			{
				DeliveryNote deliveryNote = item.As<DeliveryNote>();
				result.Add(new XAttribute("Date", deliveryNote.CreationDate.ToXmlDateTime()));
				result.Add(new XAttribute("Serie", deliveryNote.SerialNumber.SerieName));
				result.Add(new XAttribute("Number", deliveryNote.SerialNumber.Number));
			}

			// Uses the same related sales order lookup as the delivery note export, keyed on the
			// ticket resolved above.
			SalesOrder order = GetSalesOrderBy(ticket);
			if (order != null)
			{
				result.Add(new XElement("RelatedSalesOrder",
				                        new XAttribute("Serie", order.SerialNumber.SerieName),
				                        new XAttribute("Number", order.SerialNumber.Number)));
			}

			// Lines are indexed within the item's own Lines, not within the whole invoice.
			result.Add(new XElement("Lines", from x in item.Lines select x.ToXElement(item, sizeAndColorIsEnabled)));

			result.Add(new XElement("Discounts",
					new XAttribute("DiscountRate", ticket.DiscountRate.ToXmlString("F4")),
					new XAttribute("CashDiscount", ticket.CashDiscount.ToXmlString("F2"))));

			result.Add(new XElement("Payments", from p in item.Payments select p.ToXElement()));

			result.Add(new XElement("Offers", from x in item.Offers select x.ToXElement()));

			result.Add(item.TotalsToXElement());

			return result;
		}

		/// <summary>
		/// HQL lookup by ticket Id. SingleOrDefault returns null when no sales order references the
		/// ticket and throws InvalidOperationException when more than one does.
		/// </summary>
		private static SalesOrder GetSalesOrderBy(Ticket ticket)
		{
			return UnitOfWork.CurrentSession.CreateQuery(@"
				select r
				from SalesOrder r 
				where r.Ticket.Id = :id")
				.SetParameter("id", ticket.Id)
				.List<SalesOrder>()
				.SingleOrDefault();
		}

		/// <summary>
		/// Writes invoice-wide amounts and one Tax element per NonZeroTaxes entry, with rates at
		/// four decimals and amounts at two.
		/// </summary>
		private static XElement InvoiceTotalsToXElement(this Invoice invoice)
		{
			return new XElement("Totals",
					new XAttribute("GrossAmount", invoice.Amount.Net.ToXmlString("F2")),
					new XAttribute("NetAmount", invoice.Amount.Gross.ToXmlString("F2")),
					new XAttribute("VatAmount", invoice.Amount.Tax.ToXmlString("F2")),
					new XAttribute("SurchargeAmount", invoice.Amount.Surcharge.ToXmlString("F2")),
					new XElement("Taxes", from t in invoice.Amount.NonZeroTaxes
										  select new XElement("Tax",
										  	new XAttribute("VatRate", t.VatRate.ToXmlString("F4")),
										  	new XAttribute("SurchargeRate", t.SurchargeRate.ToXmlString("F4")),
										  	new XAttribute("GrossAmount", t.Net.ToXmlString("F2")),
										  	new XAttribute("NetAmount", t.Gross.ToXmlString("F2")),
										  	new XAttribute("VatAmount", t.Tax.ToXmlString("F2")),
										  	new XAttribute("SurchargeAmount", t.Surcharge.ToXmlString("F2")))));
		}

		/// <summary>
		/// Drops the alpha channel and writes each channel as two hex digits; for example R=255,
		/// G=128, B=0 gives "#FF8000".
		/// </summary>
		private static string ToXmlString(this Color color)
		{
			return String.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
		}

		/// <summary>
		/// Amount is the money actually kept, PaidAmount minus ChangeAmount; for example 50.00 paid
		/// with 12.35 change gives "37.65". ExtraInformation goes into CDATA.
		/// </summary>
		private static XElement ToXElement(this DocumentPayment documentPayment)
		{
			decimal amount = documentPayment.PaidAmount - documentPayment.ChangeAmount;
			XElement payment = new XElement("Payment",
					new XAttribute("MethodId", documentPayment.Method.Id),
					new XAttribute("MethodName", documentPayment.Method.Name),
					new XAttribute("Amount", amount.ToXmlString("F2")),
					new XAttribute("PaidAmount", documentPayment.PaidAmount.ToXmlString("F2")),
					new XAttribute("ChangeAmount", documentPayment.ChangeAmount.ToXmlString("F2")),
					new XAttribute("Date", documentPayment.Date.ToXmlDateTime()),
					new XAttribute("IsPrepayment", documentPayment.IsPrepayment),
					new XAttribute("PosId", documentPayment.Pos.Id),
					new XElement("ExtraInformation", new XCData(documentPayment.ExtraInformation)));

			return payment;
		}

		/// <summary>
		/// Shorter customer form used inside documents: it has no business name, discount, card
		/// number, offers or DeletionDate.
		/// </summary>
		private static XElement ToXElement(this BuyerCustomer customer)
		{
			XElement result = new XElement("Customer",
				new XAttribute("Id", customer.Id),
				new XAttribute("FiscalName", customer.FiscalName),
				new XAttribute("Cif", customer.Cif),
				new XAttribute("Street", customer.Address.Street),
				new XAttribute("City", customer.Address.City),
				new XAttribute("Region", customer.Address.Region),
				new XAttribute("ZipCode", customer.Address.ZipCode),
				new XAttribute("ApplySurcharge", customer.ApplySurcharge));
			return result;
		}

		/// <summary>
		/// Reference-only offer element used by document exports; the full definition comes from
		/// the public overload that takes price lists.
		/// </summary>
		private static XElement ToXElement(this Offer offer)
		{
			return new XElement("Offer", new XAttribute("Id", offer.Id));
		}

		/// <summary>
		/// Loads the catalogue Product behind a sold line by its ProductId from the current session
		/// and wraps the result in a Maybe, which line export then reads with GetValueOr defaults.
		/// </summary>
		private static Maybe<Product> GetProduct(SoldProduct product)
		{
			return UnitOfWork.CurrentSession.Get<Product>(product.ProductId).ToMaybe();
		}

		/// <summary>
		/// Same Totals layout as the invoice version, but read from a single ticket or delivery
		/// note.
		/// </summary>
		private static XElement TotalsToXElement(this IInvoiceItem item)
		{
			return new XElement("Totals",
					new XAttribute("GrossAmount", item.Amount.Net.ToXmlString("F2")),
					new XAttribute("NetAmount", item.Amount.Gross.ToXmlString("F2")),
					new XAttribute("VatAmount", item.Amount.Tax.ToXmlString("F2")),
					new XAttribute("SurchargeAmount", item.Amount.Surcharge.ToXmlString("F2")),
					new XElement("Taxes", from t in item.Amount.NonZeroTaxes
										  select new XElement("Tax",
										  	new XAttribute("VatRate", t.VatRate.ToXmlString("F4")),
										  	new XAttribute("SurchargeRate", t.SurchargeRate.ToXmlString("F4")),
										  	new XAttribute("GrossAmount", t.Net.ToXmlString("F2")),
										  	new XAttribute("NetAmount", t.Gross.ToXmlString("F2")),
										  	new XAttribute("VatAmount", t.Tax.ToXmlString("F2")),
										  	new XAttribute("SurchargeAmount", t.Surcharge.ToXmlString("F2")))));
		}

		/// <summary>
		/// Renders one ticket line. The product name, price and VAT data come from line.Product,
		/// and only the product Id and main barcode come from the loaded catalogue Product.
		/// </summary>
		private static XElement ToXElement(this TicketLine line, IInvoiceItem item, bool sizeAndColorIsEnabled)
		{
			Maybe<Product> product = GetProduct(line.Product);
			
			// Copies item.Lines on every call and takes the line's position; IndexOf gives -1 when
			// the line is not in that list.
			List<TicketLine> lines = item.Lines.ToList();
			int index = lines.IndexOf(line);
	
			// ProductId and MainBarcode fall back to 0 and "" when no catalogue product is loaded.
			// Both cost attributes are empty when UnitCostPrice has no value, and OfferId is empty
			// when the applied offer's Id is 0.
			XElement result = new XElement("Line",
				new XAttribute("Index", index),
				new XAttribute("ProductId", product.Convert(x => x.Id).GetValueOr(0)),
				new XAttribute("UserId", line.UserId),
				new XAttribute("ProductName", line.Product.ProductName),
				new XAttribute("MainBarcode", product.Convert(x => x.MainBarcode).GetValueOr("")),
				new XAttribute("ProductPrice", line.Product.Price.ToXmlString("F2")),
				new XAttribute("Quantity", line.Quantity.ToXmlString("F3")),
				new XAttribute("VatId", line.Product.VatId),
				new XAttribute("VatRate", line.Product.VatRate.ToXmlString("F4")),
				new XAttribute("SurchargeRate", line.Product.SurchargeRate.ToXmlString("F4")),
				new XAttribute("UnitPrice", line.UnitPrice.ToXmlString("F2")),
				new XAttribute("DiscountRate", line.DiscountRate.ToXmlString("F4")),
				new XAttribute("CashDiscount", line.CashDiscount.ToXmlString("F4")),
				new XAttribute("TotalAmount", line.TotalAmount.ToXmlString("F2")),
				new XAttribute("UnitCostPrice", line.UnitCostPrice.HasValue ? line.UnitCostPrice.Value.ToXmlString("F2") : ""),
				new XAttribute("TotalCostPrice", line.UnitCostPrice.HasValue ? line.UnitCostPrice.Value.ToXmlString("F2") : ""),
				new XAttribute("OfferId", line.AppliedOffer.Id == 0 ? "" : line.AppliedOffer.Id.ToString()),
				new XAttribute("OfferCode", line.AppliedOffer.Code));

			// The four size and colour attributes are written only when the caller enables the
			// feature, so importers see them either all together or not at all.
			if (sizeAndColorIsEnabled)
			{
				result.Add(new XAttribute("SizeId", line.Product.Attributes.SizeId.ToString()));
				result.Add(new XAttribute("SizeName", line.Product.Attributes.SizeName));
				result.Add(new XAttribute("ColorId", line.Product.Attributes.ColorId.ToString()));
				result.Add(new XAttribute("ColorName", line.Product.Attributes.ColorName));
			}

			// The SerialNumbers element is omitted entirely for lines without serial numbers,
			// rather than written empty.
			if (line.SerialNumbers.Any())
			{
				result.Add(new XElement("SerialNumbers",
				                        from x in line.SerialNumbers
				                        select new XElement("SerialNumber",
				                                            new XAttribute("Value", x))));
			}

			return result;
		}

		/// <summary>
		/// Date-only pattern, year-month-day with four-digit year.
		/// </summary>
		private static string ToXmlDate(this DateTime dateTime)
		{
			return dateTime.ToString("yyyy-MM-dd");
		}

		/// <summary>
		/// Date and time to the second, with a literal T separator and no fractional seconds or
		/// offset.
		/// </summary>
		private static string ToXmlDateTime(this DateTime dateTime)
		{
			return dateTime.ToString("yyyy-MM-ddTHH:mm:ss");
		}

		/// <summary>
		/// 24-hour hours and minutes with seconds dropped; for example 2:05 pm becomes "14:05".
		/// </summary>
		private static string ToXmlTime(this DateTime dateTime)
		{
			return dateTime.ToString("HH:mm");
		}

		/// <summary>
		/// The nullable overloads return an empty string for null, so the attribute is still
		/// written but blank.
		/// </summary>
		private static string ToXmlDate(this DateTime? dateTime)
		{
			if (!dateTime.HasValue) return String.Empty;

			return dateTime.Value.ToString("yyyy-MM-dd");
		}

		private static string ToXmlDateTime(this DateTime? dateTime)
		{
			if (!dateTime.HasValue) return String.Empty;

			return dateTime.Value.ToString("yyyy-MM-ddTHH:mm:ss");
		}

		/// <summary>
		/// Invariant culture keeps the decimal point as '.' whatever the server culture, and the F
		/// format rounds to the requested decimals; for example 1234.567 with "F2" gives "1234.57".
		/// </summary>
		private static string ToXmlString(this decimal @decimal, string format)
		{
			return @decimal.ToString(format, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Writes a single Pos close-out with its opening amount, the expected and actual end
		/// amounts, the incident, and who opened and closed it and when.
		/// </summary>
		public static XElement ToXElement(this PosCloseOut closeOut)
		{
			return new XElement("PosCloseOut",
					new XAttribute("Id", closeOut.Id),
					new XAttribute("PosId", closeOut.Pos.Id),
					new XAttribute("BusinessDay", closeOut.BusinessDay.ToXmlDate()),
					new XAttribute("InitialAmount", closeOut.InitialAmount.ToXmlString("F2")),
					new XAttribute("ExpectedEndAmount", closeOut.ExpectedEndAmount.ToXmlString("F2")),
					new XAttribute("ActualEndAmount", closeOut.ActualEndAmount.ToXmlString("F2")),
					new XAttribute("Incident", closeOut.Incident),
					new XAttribute("OpenDate", closeOut.OpenDate.ToXmlDateTime()),
					new XAttribute("OpenerUserId", closeOut.OpenerUser.Id),
					new XAttribute("CloseDate", closeOut.CloseDate.ToXmlDateTime()),
					new XAttribute("CloserUserId", closeOut.CloserUser.Id));
		}

		/// <summary>
		/// Merges a system close-out with its report into one element. The report supplies the
		/// document summaries, amounts and payment totals.
		/// </summary>
		public static XElement ToXElementUsing(this SystemCloseOut closeOut, SystemCloseOutReport report)
		{
			// Precondition: the report's Number must equal the close-out's Number, or the export
			// stops here.
			Check.Require(closeOut.Number == report.Number, "El Report debe corresponderse con el SystemCloseOut");

			return new XElement("SystemCloseOut",
				new XAttribute("Number", closeOut.Number),
				new XAttribute("BusinessDay", closeOut.BusinessDay.ToXmlDate()),
				new XAttribute("OpenDate", closeOut.OpenDate.ToXmlDateTime()),
				new XAttribute("OpenerUserId", closeOut.OpenerUser.Id),
				new XAttribute("CloseDate", closeOut.CloseDate.ToXmlDateTime()),
				new XAttribute("CloserUserId", closeOut.CloserUser.Id),
				new XElement("Documents", from summary in report.DocumentSummaries
										  select new XElement("Document",
										  	new XAttribute("Serie", summary.Serie),
										  	new XAttribute("FirstNumber", summary.FirstNumber),
										  	new XAttribute("LastNumber", summary.LastNumber),
										  	new XAttribute("Count", summary.Counter),
										  	new XAttribute("Amount", summary.NetAmount.ToXmlString("F2")))),
				new XElement("Amounts",
					new XAttribute("NetAmount", report.TotalGrossAmount.ToXmlString("F2")),
					new XAttribute("GrossAmount", report.TotalNetAmount.ToXmlString("F2")),
					new XAttribute("SurchargeAmount", report.TotalSurchargeAmount.ToXmlString("F2")),
					new XAttribute("VatAmount", report.TotalTaxAmount.ToXmlString("F2"))),
				new XElement("InvoicePayments", from payment in report.InvoicePayments
												select new XElement("Payment",
													new XAttribute("MethodName", payment.Description),
													new XAttribute("Amount", payment.Amount.ToXmlString("F2")))),
				new XElement("SalesOrderPayments", from payment in report.SalesOrderPayments
												   select new XElement("Payment",
										  				new XAttribute("MethodName", payment.Description),
										  				new XAttribute("Amount", payment.Amount.ToXmlString("F2")))),
				new XElement("DeliveryNotePayments", from payment in report.DeliveryNotePayments
													 select new XElement("Payment",
										 				new XAttribute("MethodName", payment.Description),
										 				new XAttribute("Amount", payment.Amount.ToXmlString("F2")))),
				new XElement("TicketPayments", from payment in report.TicketPayments
											   select new XElement("Payment",
										  				new XAttribute("MethodName", payment.Description),
										  				new XAttribute("Amount", payment.Amount.ToXmlString("F2")))));
		}
	}
}
