/*
 * Imports customers from the "Customers" element of an XML document into the database, one item at
 * a time. GetItem turns each element into an XCustomer whose optional fields record whether their
 * element was present. SaveItem loads the customer by that Id, inserts it under the imported Id
 * when it does not exist, and then copies over only the present fields. Offers are resolved
 * against the offers in the shared GlobalData, and price lists by a session lookup; an unknown id
 * of either throws. Each saved customer is flushed and then evicted from the current session.
 */
using Castle.Core;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Extensions;
using CALVILIO.POS.Infrastructure.System.Impl;
using CALVILIO.POS.Server.IntegrationServices;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Localization;
using CALVILIO.Stack.Persistence;
using log4net;
using NHibernate;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
	public class XmlCustomerImporter : XmlElementImporter<XmlCustomerImporter.XCustomer>
	{
		/// <summary>
		/// Parsed form of one customer element: Id and FiscalName are required, and every other
		/// field records whether its element appeared, so an absent value leaves the stored data
		/// untouched.
		/// </summary>
		public class XCustomer
		{
			public int Id { get; set; }
			public string FiscalName { get; set; }
			public XOptional<string> BusinessName { get; set; }
			public XOptional<string> Cif { get; set; }
			public XOptional<string> CardNumber { get; set; }
			public XOptional<decimal> DiscountRate { get; set; }
			public XOptional<Boolean> ApplySurcharge { get; set; }
			public XOptional<DateTime> DeletionDate { get; set; }
			public XOptional<string> Street { get; set; }
			public XOptional<string> City { get; set; }
			public XOptional<string> Region { get; set; }
			public XOptional<string> ZipCode { get; set; }
			public XOptional<int> PriceListId { get; set; }
			public XOptional<XCustomerOffer[]> Offers { get; set; }
		}

		public class XCustomerOffer
		{
			public int Id { get; set; }
		}

		public XmlCustomerImporter(IXsdValidator validator, ILog logger)
			: base(validator, logger)
		{
		}

		protected override string ElementName
		{
			get { return "Customers"; }
		}

		protected override XmlCustomerImporter.XCustomer GetItem(XElement element)
		{
			return new XCustomer()
			{
				Id = element.Required<int>("Id"),
				FiscalName = element.Required<string>("FiscalName"),
				BusinessName = element.Optional<string>("BusinessName"),
				Cif = element.Optional<string>("Cif"),
				CardNumber = element.Optional<string>("CardNumber"),
				DiscountRate = element.Optional<decimal>("DiscountRate"),
				ApplySurcharge = element.Optional<Boolean>("ApplySurcharge"),
				DeletionDate = element.Optional<DateTime>("DeletionDate"),
				Street = element.Optional<string>("Street"),
				City = element.Optional<string>("City"),
				Region = element.Optional<string>("Region"),
				ZipCode = element.Optional<string>("ZipCode"),
				PriceListId = element.Optional<int>("PriceListId"),
				Offers = GetOffers(element)
			};
		}

		protected override void SaveItem(XmlCustomerImporter.XCustomer xCustomer, GlobalData global)
		{
			Customer customer = UnitOfWork.CurrentSession.Get<Customer>(xCustomer.Id);

			// A new customer starts with an empty address and, when Cif is absent, an empty Cif.
			// ReplicationMode.Exception inserts it under the imported Id and throws if a row with
			// that Id already exists.
			if (customer == null)
			{
				var cif = xCustomer.Cif.IsPresent ? xCustomer.Cif.Value : String.Empty;
				customer = new Customer(xCustomer.FiscalName, cif, new Address(String.Empty, String.Empty, String.Empty, String.Empty))
					.SetIdFromIntegrationServices(xCustomer.Id);
				// Set before Replicate so the inserted row already carries the deletion date; it
				// is applied again below, which also covers existing customers.
				UpdateDeletionDate(customer, xCustomer.DeletionDate);

				UnitOfWork.CurrentSession.Replicate(customer, ReplicationMode.Exception);
			}

			// FiscalName is required, so it is always overwritten; the fields below change only
			// when their element was present.
			customer.FiscalName = xCustomer.FiscalName;
			xCustomer.Cif.IfPresent(cif => customer.Cif = cif);

			if (xCustomer.CardNumber.IsPresent)
			{
				customer.CardNumber = xCustomer.CardNumber.Value;
			}

			if (xCustomer.DiscountRate.IsPresent)
			{
				customer.DiscountRate = xCustomer.DiscountRate.Value;
			}

			if (xCustomer.ApplySurcharge.IsPresent)
			{
				customer.ApplySurcharge = xCustomer.ApplySurcharge.Value;
			}

			if (xCustomer.Offers.IsPresent)
			{
				UpdateCustomerOffers(global, xCustomer.Offers.Value, customer);
			}

			UpdateDeletionDate(customer, xCustomer.DeletionDate);

			SetAddress(customer, xCustomer);

			SetPriceList(xCustomer.PriceListId, customer);

			// Flush writes the pending changes before Evict detaches the customer, since evicting
			// a dirty entity first would drop its unflushed changes.
			UnitOfWork.CurrentSession.Flush();
			UnitOfWork.CurrentSession.Evict(customer);
		}

		/// <summary>
		/// Builds the full offer list before calling SetOffers, so an unknown id throws before the
		/// customer's offers are touched. An empty Offers element gives an empty list, and a
		/// repeated id adds the same offer twice.
		/// </summary>
		private static void UpdateCustomerOffers(XmlElementImporter<XCustomer>.GlobalData global, IEnumerable<XCustomerOffer> customerOffers, Customer customer)
		{
			var offers = new List<Offer>();

			customerOffers.ForEach(customerOffer =>
			{
				var offer = global.Offers.FirstOrDefault(x => x.Id == customerOffer.Id);

				if (offer == null)
				{
					throw new ArgumentException(Localize.Text(Res.Msg.MSG_CUSTOMER_OFFER_IS_NOT_VALID, customerOffer.Id, customer.FiscalName));
				}

				offers.Add(offer);
			});

			customer.SetOffers(offers);
		}

		/// <summary>
		/// Each address part falls back to the current one when absent. For a new customer that is
		/// the empty string, so an element with only City gives an address whose street, region and
		/// zip code are empty.
		/// </summary>
		private static void SetAddress(Customer customer, XCustomer xCustomer)
		{
			var street = xCustomer.Street.IsPresent ? xCustomer.Street.Value : customer.Address.Street;
			var city = xCustomer.City.IsPresent ? xCustomer.City.Value : customer.Address.City;
			var region = xCustomer.Region.IsPresent ? xCustomer.Region.Value : customer.Address.Region;
			var zipCode = xCustomer.ZipCode.IsPresent ? xCustomer.ZipCode.Value : customer.Address.ZipCode;

			customer.Address = new Address(street, city, region, zipCode);
		}

		/// <summary>
		/// Three cases: an absent element leaves the price list as is, a present element without a
		/// value clears it, and a value is loaded from the session, throwing if no price list has
		/// that id.
		/// </summary>
		private static void SetPriceList(XOptional<int> priceListId, Customer customer)
		{
			if (!priceListId.IsPresent)
			{
				return;
			}
			
			if (!priceListId.HasValue)
			{
				customer.PriceList = null;
				return;
			}

			var priceList = UnitOfWork.CurrentSession.Get<PriceList>(priceListId.Value);

			if (priceList == null)
			{
				throw new ArgumentException(Localize.Text(Res.Msg.MSG_INVALID_PRICE_LIST_ID_FOR_CUSTOMER, priceListId, customer.Id, customer.FiscalName));
			}

			customer.PriceList = priceList;
		}

		protected override string FormatErrorMessage(XmlCustomerImporter.XCustomer item)
		{
			return Localize.Text(Res.Msg.MSG_ERROR_WHILE_IMPORTING_CUSTOMER, item.Id, item.FiscalName);
		}

		protected override Func<XCustomer, dynamic> SortExpression
		{
			// Customers with a present, non-null deletion date are keyed by that date; all others
			// get DateTime.MaxValue, which is later than any real date.
			get { return x => x.DeletionDate.IsPresent && x.DeletionDate.HasValue ? x.DeletionDate.Value : DateTime.MaxValue; }
		}

		/// <summary>
		/// With no Offers element this returns NotFound, so the customer's offers stay unchanged.
		/// An Offers element with no Offer children gives an empty array, which clears them.
		/// </summary>
		private static XOptional<XCustomerOffer[]> GetOffers(XElement element)
		{
			var offers = element.Element("Offers");

			if (offers == null)
			{
				return XOptionalNullable<XCustomerOffer[]>.NotFound("Offers");
			}

			var values = offers.Elements("Offer").Select(x => new XCustomerOffer()
			{
				Id = x.Required<int>("Id")
			}).ToArray();

			return XOptionalNullable<XCustomerOffer[]>.Found("Offers", values);
		}
	}
}
