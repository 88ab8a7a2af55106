/*
 * Imports tickets, delivery notes and sales orders read from XML into the current persistence
 * session. The X* readers copy child elements into plain import objects and throw an
 * ArgumentException with a localized message when a required child element is missing. The lookup
 * helpers then resolve ids against the cached GlobalData lists or the customer and product
 * repositories. SaveTicket builds and saves a ticket, and SaveDeliveryNote and SaveSalesOrder each
 * save one ticket and wrap it, replacing any unfrozen document with the same serie and number. All
 * persistence goes through UnitOfWork.CurrentSession, so every save must run inside an open unit
 * of work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Castle.Core;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Infrastructure.System.Impl;
using CALVILIO.POS.Server.Extensions;
using log4net;
using NHibernate.Transform;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Common;
using System.Linq.Expressions;
using CALVILIO.POS.Common.Ordering;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.Stack.Persistence;
using CALVILIO.Common.Extensions;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
	/// <summary>
	/// Abstract base for importers of sales documents; it hands the validator and logger to
	/// XmlElementImporter and keeps the repositories and the ticket factory that the save methods
	/// need.
	/// </summary>
	public abstract class XmlDocumentImporter<TXItem> : XmlElementImporter<TXItem>
	{
		/// <summary>
		/// Used only by GetCustomer, which reads from the database rather than from GlobalData.
		/// </summary>
		private readonly ICustomerRepository customerRepository;
		/// <summary>
		/// Used only by AssertValidProduct to confirm that a line's product id exists.
		/// </summary>
		private readonly IProductRepository productRepository;
		private readonly ITicketFactory ticketFactory;

		protected XmlDocumentImporter(IXsdValidator validator, ILog logger, ICustomerRepository customerRepository,
			IProductRepository productRepository, ITicketFactory ticketFactory)
			: base(validator, logger)
		{
			this.customerRepository = customerRepository;
			this.productRepository = productRepository;
			this.ticketFactory = ticketFactory;
		}

		/// <summary>
		/// Writes the pending changes and detaches the documents loaded so far, so the session does not grow over a long file.
		/// </summary>
		protected void EvictAllDocuments()
		{
			var session = UnitOfWork.CurrentSession;
			// Flush comes first so pending inserts and updates reach the database; evicting an
			// entity with unflushed changes would drop those changes.
			session.Flush();
			// The matching entities are copied with ToList before evicting, because Evict changes
			// the persistence context that EntitiesByKey enumerates.
			var documents = session.GetSessionImplementation().PersistenceContext.EntitiesByKey.Values
				.Where(x => x is Ticket || x is DeliveryNote || x is SalesOrder || x is Invoice || x is Cancellation).ToList();
			foreach (var document in documents)
				session.Evict(document);
		}

		/// <summary>
		/// The single point where tickets are created, so the factory applies its own defaults for
		/// the business day, user and price list.
		/// </summary>
		private Ticket CreateTicket(DateTime businessDay, User user, PriceList priceList)
		{
			return ticketFactory.CreateFor(businessDay, user, priceList);
		}

        /// <summary>
        /// Rejects a serie that is configured as any of the twelve normal or training series in the
        /// system settings, then requires that exactly one serie has the name and that its document
        /// type is one of expectedTypes. An empty expectedTypes always fails the last check.
        /// </summary>
        protected void AssertSerieIsNotActivated(string serieName, GlobalData global, params DocumentType[] expectedTypes)
        {
            var serieActivatedNames = (new[] { global.SystemSettings.BasicInvoiceSerie, global.SystemSettings.StandardInvoiceSerie, global.SystemSettings.DeliveryNoteSerie, global.SystemSettings.SalesOrderSerie, global.SystemSettings.BasicRefundSerie, global.SystemSettings.StandardRefundSerie, global.SystemSettings.TrainingBasicInvoiceSerie, global.SystemSettings.TrainingStandardInvoiceSerie, global.SystemSettings.TrainingDeliveryNoteSerie, global.SystemSettings.TrainingSalesOrderSerie, global.SystemSettings.TrainingBasicRefundSerie, global.SystemSettings.TrainingStandardRefundSerie }).Select(x => x.Name);

            // The in-use check runs first, so an active serie is reported as in use even if its
            // type also mismatches.
            if (serieActivatedNames.Contains(serieName))
                throw new ArgumentException(Localize.Text(Res.Msg.MSG_SERIE_IS_IN_USE, serieName));

            // SingleOrDefault throws InvalidOperationException, not ArgumentException, if two
            // series share the same name.
            var serie = global.Series.SingleOrDefault(x => x.Name == serieName);

            if (serie == null)
                throw new ArgumentException(Localize.Text(Res.Msg.MSG_SERIE_IS_NOT_FOUND, serieName));

            if (!expectedTypes.Contains(serie.DocumentType))
                throw new ArgumentException(Localize.Text(Res.Msg.MSG_SERIE_INVALID_TYPE, serieName));
        }

        /// <summary>
        /// Like the other id lookups below, this searches an in-memory GlobalData list; no match
        /// throws ArgumentException with the caller's message, and a duplicate id throws
        /// InvalidOperationException.
        /// </summary>
        protected PaymentMethod GetPaymentMethod(int methodId, GlobalData global, string errorMessage)
        {
            var method = global.PaymentMethods.SingleOrDefault(x => x.Id == methodId);

            if (method == null)
            {
                throw new ArgumentException(errorMessage);
            }
            return method;
        }

        protected Vat AssertValidVat(int vatId, GlobalData global, string errorMessage)
        {
            var vat = global.Vats.SingleOrDefault(x => x.Id == vatId);

            if (vat == null)
            {
                throw new ArgumentException(errorMessage);
            }

            return vat;
        }

        /// <summary>
        /// Used only to validate, since SaveTicket discards the returned product; the lookup hits
        /// the repository instead of GlobalData.
        /// </summary>
        private Product AssertValidProduct(int productId, string errorMessage)
        {
            Product product = productRepository.FindById(productId);

            if (product == null)
            {
                throw new ArgumentException(errorMessage);
            }
            return product;
        }

        /// <summary>
        /// Checks both the ticket header user and each line's user.
        /// </summary>
        protected User AssertUser(int userId, GlobalData global, string errorMessage)
        {
            var user = global.Users.SingleOrDefault(x => x.Id == userId);

            if (user == null)
            {
                throw new ArgumentException(errorMessage);
            }
            return user;
        }

        protected PriceList GetPriceList(int priceListId, GlobalData global, string errorMessage)
        {
            var priceList = global.PriceLists.SingleOrDefault(x => x.Id == priceListId);

            if (priceList == null)
            {
                throw new ArgumentException(errorMessage);
            }
            return priceList;
        }

        /// <summary>
        /// Loads the customer from the repository; SaveTicket takes only its BusinessName and uses
        /// the XML for the fiscal data.
        /// </summary>
        private Customer GetCustomer(int customerId, string errorMessage)
        {
            var customer = customerRepository.FindById(customerId);

            if (customer == null)
            {
                throw new ArgumentException(errorMessage);
            }
            return customer;
        }

        protected Pos GetPos(int posId, GlobalData global, string errorMessage)
        {
            var pos = global.PosList.SingleOrDefault(x => x.Id == posId);

            if (pos == null)
            {
                throw new ArgumentException(errorMessage);
            }

            return pos;
        }

        protected Offer GetOffer(int offerId, GlobalData global, string errorMessage)
        {
            var offer = global.Offers.SingleOrDefault(x => x.Id == offerId);

            if (offer == null)
            {
                throw new ArgumentException(errorMessage);
            }

            return offer;
        }

        /// <summary>
        /// Builds the sold product from the line's own name, price and VAT data, so the ticket
        /// keeps the imported values rather than the current catalogue ones.
        /// </summary>
        private SoldProduct GetSoldProduct(XTicketLine line)
        {
            // An absent size or colour becomes id 0 and an empty name, so ProductAttributes always
            // receives values.
            int sizeId = line.SizeId.IsPresent ? line.SizeId.Value : 0;
            int colorId = line.ColorId.IsPresent ? line.ColorId.Value : 0;
            String sizeName = line.SizeName.IsPresent ? line.SizeName.Value : "";
            String colorName = line.ColorName.IsPresent ? line.ColorName.Value : "";

            ProductAttributes attributes = new ProductAttributes(sizeId, sizeName, colorId, colorName);

            return new SoldProduct(line.ProductId, line.ProductName, line.ProductPrice, line.VatId, line.VatRate, line.SurchageRate, attributes, ProductPrintMode.PrintAsOrdered);
        }

        /// <summary>
        /// Required variant: a missing Customer element throws with the caller's message. Its field
        /// mapping must be kept in step with GetOptionalXCustomer.
        /// </summary>
        protected XCustomer GetXCustomer(XElement element, string errorMessage)
        {
            var customer = element.Element("Customer");

            if (customer == null)
            {
                throw new ArgumentException(errorMessage);
            }

            return new XCustomer
            {
                Id = customer.Required<int>("Id"),
                FiscalName = customer.Required<string>("FiscalName"),
                Cif = customer.Required<string>("Cif"),
                ApplySurcharge = customer.Required<bool>("ApplySurcharge"),
                Street = customer.Required<string>("Street"),
                City = customer.Required<string>("City"),
                Region = customer.Required<string>("Region"),
                ZipCode = customer.Required<string>("ZipCode")
            };
        }

        /// <summary>
        /// Reads the same fields as GetXCustomer, but a missing Customer element yields NotFound
        /// instead of throwing; once the element is present, each child is still required.
        /// </summary>
        protected XOptional<XCustomer> GetOptionalXCustomer(XElement element)
        {
            var customer = element.Element("Customer");

            if (customer == null)
            {
                return XOptionalNullable<XCustomer>.NotFound("Customer");
            }

            return XOptionalNullable<XCustomer>.Found("Customer", new XCustomer
            {
                Id = customer.Required<int>("Id"),
                FiscalName = customer.Required<string>("FiscalName"),
                Cif = customer.Required<string>("Cif"),
                ApplySurcharge = customer.Required<bool>("ApplySurcharge"),
                Street = customer.Required<string>("Street"),
                City = customer.Required<string>("City"),
                Region = customer.Required<string>("Region"),
                ZipCode = customer.Required<string>("ZipCode")
            });
        }

        /// <summary>
        /// The id is what SaveTicket resolves against GlobalData; the name is only carried along.
        /// </summary>
        protected XPos GetXPos(XElement element, string errorMessage)
        {
            var posElement = element.Element("Pos");

            if (posElement == null)
            {
                throw new ArgumentException(errorMessage);
            }

            return new XPos
            {
                Id = posElement.Required<int>("Id"),
                Name = posElement.Required<string>("Name")
            };
        }

        /// <summary>
        /// Only the id is used later, by AssertUser in SaveTicket.
        /// </summary>
        protected XUser GetXUser(XElement element, string errorMessage)
        {
            var userElement = element.Element("User");

            if (userElement == null)
            {
                throw new ArgumentException(errorMessage);
            }
            return new XUser
            {
                Id = userElement.Required<int>("Id"),
                Name = userElement.Required<string>("Name"),
            };
        }

        /// <summary>
        /// The id is resolved later by GetPriceList.
        /// </summary>
        private XPriceList GetXPriceList(XElement element, string errorMessage)
        {
            var priceListElement = element.Element("PriceList");

            if (priceListElement == null)
            {
                throw new ArgumentException(errorMessage);
            }
            return new XPriceList
            {
                Id = priceListElement.Required<int>("Id"),
                Name = priceListElement.Required<string>("Name"),
            };
        }

        /// <summary>
        /// The Lines element is required but may hold no Line children, which gives an empty array.
        /// Lines are sorted by Index, so XML order does not matter: indexes 3, 1, 2 are returned as
        /// 1, 2, 3 and added to the ticket in that order.
        /// </summary>
        private XTicketLine[] GetXLines(XElement element, string errorMessage)
        {
            var lines = element.Element("Lines");

            if (lines == null)
            {
                throw new ArgumentException(errorMessage);
            }

            return lines.Elements("Line").Select(x => new XTicketLine
            {
                Index = x.Required<int>("Index"),
                ProductId = x.Required<int>("ProductId"),
                ProductName = x.Required<string>("ProductName"),
                UserId = x.Required<int>("UserId"),
                Quantity = x.Required<decimal>("Quantity"),
                ProductPrice = x.Required<decimal>("ProductPrice"),
                UnitPrice = x.Required<decimal>("UnitPrice"),
                VatId = x.Required<int>("VatId"),
                VatRate = x.Required<decimal>("VatRate"),
                SurchageRate = x.Required<decimal>("SurchargeRate"),
                DiscountRate = x.Required<decimal>("DiscountRate"),
                CashDiscount = x.Required<decimal>("CashDiscount"),
                SerialNumbers = GetSerialNumbers(x),
                SizeId = x.Optional<int>("SizeId"),
                SizeName = x.Optional<string>("SizeName"),
                ColorId = x.Optional<int>("ColorId"),
                ColorName = x.Optional<string>("ColorName"),
                UnitCostPrice = x.Required<decimal?>("UnitCostPrice"),
                OfferId = x.Required<int?>("OfferId"),
                OfferCode = x.Required<string>("OfferCode")
            }).OrderBy(x => x.Index).ToArray();
        }

        /// <summary>
        /// Never returns null: a line without a SerialNumbers element gets an empty array, and each
        /// SerialNumber present must carry a Value.
        /// </summary>
        private String[] GetSerialNumbers(XElement element)
        {
            XElement serialNumbers = element.Element("SerialNumbers");
            
            if (serialNumbers == null)
            {
                String[] emptyNumbers = new String[] { };

                return emptyNumbers;
            }

            return serialNumbers.Elements("SerialNumber").Select(x => x.Required<String>("Value")).ToArray();
        }

        /// <summary>
        /// Document-level discounts, applied in SaveTicket after all lines have been added.
        /// </summary>
        private XDiscounts GetXDiscounts(XElement salesOrder, string errorMessage)
        {
            var discounts = salesOrder.Element("Discounts");

            if (discounts == null)
            {
                throw new ArgumentException(errorMessage);
            }
            return new XDiscounts
            {
                CashDiscount = discounts.Required<decimal>("CashDiscount"),
                DiscountRate = discounts.Required<decimal>("DiscountRate"),
            };
        }

        /// <summary>
        /// documentReference is only used to name the document in error messages. User, Pos,
        /// PriceList, Lines, Discounts and Payments are required; Offers and RelatedSalesOrder are
        /// optional. Customer is not read here, and SaveTicket reads xTicket.Customer, so it has to
        /// be set before that call.
        /// </summary>
        protected XTicket GetXTicket(XElement element, String documentReference)
        {
            return new XTicket
            {
                VatIncluded = element.Required<bool>("VatIncluded"),
                BusinessDay = element.Required<DateTime>("BusinessDay"),
                Date = element.Required<DateTime>("Date"),
                User = GetXUser(element, Localize.Text(Res.Msg.MSG_TICKET_WITHOUT_USER_ELEMENT, documentReference)),
                Pos = GetXPos(element, Localize.Text(Res.Msg.MSG_TICKET_WITHOUT_POS_ELEMENT, documentReference)),
                PriceList = GetXPriceList(element, Localize.Text(Res.Msg.MSG_TICKET_WITHOUT_PRICE_LIST_ELEMENT, documentReference)),
                Lines = GetXLines(element, Localize.Text(Res.Msg.MSG_TICKET_WITHOUT_LINES_ELEMENT, documentReference)),
                Discounts = GetXDiscounts(element, Localize.Text(Res.Msg.MSG_TICKET_WITHOUT_DISCOUNTS_ELEMENT, documentReference)),
                Payments = GetXPayments(element, Localize.Text(Res.Msg.MSG_TICKET_WITHOUT_PAYMENTS_ELEMENT, documentReference)),
                Offers = GetXOffers(element),
				RelatedSalesOrder = GetXRelatedSalesOrder(element),
				DocumentReference = documentReference
            };
        }

	    /// <summary>
	    /// Only SaveDeliveryNote checks this value, and it rejects notes that carry it.
	    /// </summary>
	    private XOptional<XRelatedSalesOrder> GetXRelatedSalesOrder(XElement element)
	    {
	        var relatedSalesOrder = element.Element("RelatedSalesOrder");

	        if (relatedSalesOrder == null)
	        {
	            return XOptionalNullable<XRelatedSalesOrder>.NotFound("RelatedSalesOrder");
	        }
	        return XOptionalNullable<XRelatedSalesOrder>.Found("RelatedSalesOrder", new XRelatedSalesOrder
	        {
	            Serie = relatedSalesOrder.Required<string>("Serie"),
	            Number = relatedSalesOrder.Required<int>("Number")
	        });
	    }

	    /// <summary>
	    /// An empty Payments element is allowed and gives an empty array, which makes SaveTicket
	    /// skip AddPayments.
	    /// </summary>
	    protected XPayment[] GetXPayments(XElement element, string errorMessage)
		{
			var payments = element.Element("Payments");

		    if (payments == null)
		    {
		        throw new ArgumentException(errorMessage);
		    }
		    return payments.Elements("Payment").Select(x =>
		    {
		        // ExtraInformation is optional and defaults to an empty string.
		        var extraInformation = x.Element("ExtraInformation");
		        return new XPayment
		        {
		            PosId = x.Required<int>("PosId"),
		            MethodId = x.Required<int>("MethodId"),
		            MethodName = x.Required<string>("MethodName"),
		            PaidAmount = x.Required<decimal>("PaidAmount"),
		            ChangeAmount = x.Required<decimal>("ChangeAmount"),
		            Date = x.Required<DateTime>("Date"),
		            IsPrepayment = x.Required<bool>("IsPrepayment"),
		            ExtraInformation = extraInformation != null ? extraInformation.Value : ""
		        };
		    }).ToArray();
		}

        /// <summary>
        /// Absence and emptiness differ: without an Offers element SaveTicket leaves offers
        /// untouched, while an empty element gives an empty array that is still passed to
        /// SetOffers.
        /// </summary>
        private XOptional<XTicketOffer[]> GetXOffers(XElement element)
        {
            var offers = element.Element("Offers");

            if (offers == null)
            {
                return XOptionalNullable<XTicketOffer[]>.NotFound("Offers");
            }

           XTicketOffer[] xOffers = offers.Elements("Offer").Select(o => new XTicketOffer
                                                                              {
                                                                                 Id = o.Required<int>("Id")
                                                                              }).ToArray();
            return XOptionalNullable<XTicketOffer[]>.Found("Offers", xOffers);
        }

		protected Ticket SaveTicket(XTicket xTicket, GlobalData global)
		{
			// Header ids are all resolved before the ticket is created, so an invalid user, price
			// list or POS fails without creating anything.
			var user = AssertUser(xTicket.User.Id, global, Localize.Text(Res.Msg.MSG_TICKET_WITH_INVALID_USER, xTicket.DocumentReference));
			var priceList = GetPriceList(xTicket.PriceList.Id, global, Localize.Text(Res.Msg.MSG_TICKET_WITH_INVALID_PRICE_LIST, xTicket.DocumentReference));
			var pos = GetPos(xTicket.Pos.Id, global, Localize.Text(Res.Msg.MSG_TICKET_WITH_INVALID_POS, xTicket.DocumentReference));

			var ticket = CreateTicket(xTicket.BusinessDay, user, priceList);

			// The creation date is overwritten with the date from the XML.
			ticket.SetCreationDate(xTicket.Date);
			// The customer id must exist in the repository even though most buyer fields come from
			// the XML; prices are recalculated against the ticket's price list once the buyer is
			// set.
			xTicket.Customer.IfPresent(c =>
			{
				var customer = GetCustomer(c.Id, Localize.Text(Res.Msg.MSG_TICKET_WITH_INVALID_CUSTOMER, xTicket.DocumentReference));
				var buyer = new BuyerCustomer(
					c.Id,
					c.Cif, 
					c.FiscalName,
					customer.BusinessName,
					0, 
					c.ApplySurcharge,
					new Address(c.Street, c.City, c.Region, c.ZipCode));

			    ticket.SetBuyerCustomer(buyer, priceList, recalculatePrices: true);
			});

			// Each line is validated before it is added, so the first invalid line aborts the
			// whole ticket with its index in the message.
			xTicket.Lines.ForEach(line =>
			{
				AssertUser(line.UserId, global, Localize.Text(Res.Msg.MSG_TICKET_LINE_WITH_INVALID_USER, line.Index, xTicket.DocumentReference));
				AssertValidVat(line.VatId, global, Localize.Text(Res.Msg.MSG_TICKET_LINE_WITH_INVALID_VAT, line.Index, xTicket.DocumentReference));
				
				// A product id of 0 skips the product lookup, so such lines are added without a
				// catalogue product.
				if (line.ProductId != 0)
				{
					AssertValidProduct(line.ProductId, Localize.Text(Res.Msg.MSG_TICKET_LINE_WITH_INVALID_PRODUCT, line.Index, xTicket.DocumentReference));
				}

				// Stock is taken from the warehouse of the header POS, not from each payment's
				// POS, and force is passed to AddLine.
				var ticketLine = ticket.AddLine(line.UserId, pos.Warehouse.Id, GetSoldProduct(line), line.Quantity, line.SerialNumbers, force: true);
				ticket.SetCashDiscount(ticketLine, line.CashDiscount);
				ticket.SetDiscountRate(ticketLine, line.DiscountRate);

                // The offer is applied with the same discount rate and cash discount that were
                // just set on the line.
                if (line.OfferId != null)
                { 
                    ticket.ApplyOffer(ticketLine, new AppliedOffer(line.OfferId.Value, line.OfferCode), line.DiscountRate, line.CashDiscount);
                }

                // The imported cost price is set last, after the discounts and offer have been
                // applied to the line.
                ticketLine.UnitCostPrice = line.UnitCostPrice;
			});

			// Set after every line is added, so the ticket-level discounts cover all lines.
			ticket.CashDiscount = xTicket.Discounts.CashDiscount;
			ticket.DiscountRate = xTicket.Discounts.DiscountRate;

			if (xTicket.Payments.Any())
			{
				// The Select is lazy, so each payment's method and POS lookup runs, and may throw,
				// while AddPayments enumerates it.
				ticket.AddPayments(xTicket.Payments.Select(p =>
				{
					var method = GetPaymentMethod(p.MethodId, global, Localize.Text(Res.Msg.MSG_TICKET_WITH_INVALID_PAYMENT_METHOD, p.MethodId, xTicket.DocumentReference));
					var paymentPos = GetPos(p.PosId, global, Localize.Text(Res.Msg.MSG_TICKET_WITH_INVALID_POS_PAYMENT, p.MethodId, xTicket.DocumentReference));

					return new DocumentPayment(paymentPos, p.Date, method, p.PaidAmount, p.ChangeAmount, p.IsPrepayment, p.ExtraInformation);	
				}));
			}

		    if (xTicket.Offers.IsPresent)
		    {
                ticket.SetOffers(xTicket.Offers.Value.Select(o => GetOffer(o.Id, global, Localize.Text(Res.Msg.MSG_TICKET_WITH_INVALID_OFFER, o.Id, xTicket.DocumentReference))));
		    }
		    
			// The flush gives the ticket its identity before a delivery note or sales order is
			// built on top of it.
			UnitOfWork.CurrentSession.Save(ticket);
			UnitOfWork.CurrentSession.Flush();

			return ticket;
		}

		protected DeliveryNote SaveDeliveryNote(XDeliveryNote item, GlobalData global)
		{
			// Steps run in a fixed order: serie check, status check, then replacement of an
			// existing note. Status matching ignores case, so Pending and pending both pass.
			AssertSerieIsNotActivated(item.Serie, global, DocumentType.DeliveryNote.AsArray());

		    if (!item.Status.ToLower().IsIn("pending", "cancelled", "invoiced"))
		    {
		        throw new ArgumentException(Localize.Text(Res.Msg.MSG_DELIVERY_NOTE_INVALID_STATUS_TO_IMPORT, item.Serie, item.Number));
		    }

		    var existingNote = GetExistingDeliveryNote(item.Serie, item.Number);

            // A frozen note is returned unchanged, so importing it again has no effect.
            if (existingNote != null && existingNote.IsFrozen)
            {
                return existingNote;
            }

            // An unfrozen note with the same serie and number is deleted and rebuilt from the XML.
            if (existingNote != null)
			{
                DeleteDeliveryNote(existingNote);
			}

            // The related-sales-order check runs after any existing note has been deleted and
            // flushed.
            if (item.Ticket.RelatedSalesOrder.IsPresent)
            {
                throw new ArgumentException(Localize.Text(Res.Msg.MSG_DELIVERY_NOTE_WITH_RELATED_SALES_ORDER_NOT_SUPPORTED));                
            }

			return GetDeliveryNote(item, global);
		}

		/// <summary>
		/// Deletes both the note and its ticket, marks the note as deleted and flushes, so the
		/// re-created note with the same serie and number is inserted only after the delete.
		/// </summary>
		private void DeleteDeliveryNote(DeliveryNote note)
		{
			UnitOfWork.CurrentSession.Delete(note);
			UnitOfWork.CurrentSession.Delete(note.Ticket);
		    note.Deleted();
			UnitOfWork.CurrentSession.Flush();
		}

		/// <summary>
		/// A missing Notes element gives an empty string.
		/// </summary>
		protected string GetNotes(XElement element)
		{
			var notes = element.Element("Notes");

			return notes != null ? notes.Value : "";
		}

		/// <summary>
		/// DistinctRootEntity merges repeated root rows; SingleOrDefault then throws if two
		/// different notes share the serie and number.
		/// </summary>
		private DeliveryNote GetExistingDeliveryNote(string serie, int number)
		{
			return 
				UnitOfWork.CurrentSession.QueryOver<DeliveryNote>()
							 .Where(x => x.SerialNumber.SerieName == serie && x.SerialNumber.Number == number)							 
							  .TransformUsing(Transformers.DistinctRootEntity).List().SingleOrDefault();
		}

		private DeliveryNote GetDeliveryNote(XDeliveryNote item, GlobalData global)
		{

			// The POS is checked before SaveTicket, so a bad POS fails before a ticket is saved;
			// the message names the POS id, serie and number.
			var pos = GetPos(item.Ticket.Pos.Id, global, Localize.Text(Res.Msg.MSG_DELIVERY_NOTE_WITH_INVALID_POS, item.Ticket.Pos.Id, item.Serie, item.Number));
			var ticket = SaveTicket(item.Ticket, global);

			// The serial number is supplied as a delegate built from the imported serie and
			// number. A cancelled note is marked so that no invoice can be emitted from it, and
			// the creation date is forced to the ticket date.
			var deliveryNote = DeliveryNote.Create(new CreateDeliveryNoteParams(() => new SerialNumber(item.Serie, item.Number), pos, ticket.OpenerUser, ticket.BusinessDay, Enumerable.Empty<CollectAmount>(), 0m)
                                                                            .InvoiceCanBeEmitted(item.Status.ToLower() != "cancelled")
                                                                            .ForceCreationDate(item.Ticket.Date)
                                                                            .SetNotes(item.Notes), 
                                                                            ticket);
			
			UnitOfWork.CurrentSession.Save(deliveryNote);
			UnitOfWork.CurrentSession.Flush();

			return deliveryNote;
		}

		protected SalesOrder SaveSalesOrder(XSalesOrder item, GlobalData global)
		{
		    // Uses the same check order and frozen or replace rules as SaveDeliveryNote.
		    AssertSerieIsNotActivated(item.Serie, global, DocumentType.SalesOrder.AsArray());

            if (!item.Status.ToLower().IsIn("pending", "cancelled", "invoiced"))
		    {
        			throw new ArgumentException(Localize.Text(Res.Msg.MSG_SALES_ORDER_INVALID_STATUS_TO_IMPORT, item.Serie, item.Number));
		    }

            var salesOrder = GetExistingSalesOrder(item.Serie, item.Number);

            if (salesOrder != null && salesOrder.IsFrozen)
		    {
                return salesOrder;
		    }

			if (salesOrder != null)
			{
				DeleteSalesOrder(salesOrder);
			}

			var newSalesOrder = GetSalesOrder(item, global);

			// A cancelled order is still imported in full, then a cancellation is created for it.
			if (item.Status.ToLower() == "cancelled")
		    {
			    // The cancellation takes the order's POS, user and date and the ticket's business
			    // day; its SaveUsing callback saves and flushes it.
			    Cancellation.Create(new CreateCancellationParams(newSalesOrder.Pos, newSalesOrder.User, item.Ticket.BusinessDay, newSalesOrder.Date, CancellationType.SalesOrder, Localize.Text(Res.Msg.MSG_SALES_ORDER_CANCELLED_BY_INTEGRATION_SERVICES, newSalesOrder.SerialNumber))
				.SaveUsing(c =>
                                        {
				                            UnitOfWork.CurrentSession.Save(c);
                                            UnitOfWork.CurrentSession.Flush();
                                        }), newSalesOrder);
            }

			return newSalesOrder;
		}

		/// <summary>
		/// Removes the order and its ticket and flushes before the replacement is inserted.
		/// </summary>
		private void DeleteSalesOrder(SalesOrder salesOrder)
		{
			UnitOfWork.CurrentSession.Delete(salesOrder);
			UnitOfWork.CurrentSession.Delete(salesOrder.Ticket);
			UnitOfWork.CurrentSession.Flush();
		}

		/// <summary>
		/// Same lookup as GetExistingDeliveryNote; two distinct orders with one serie and number
		/// make SingleOrDefault throw.
		/// </summary>
		private SalesOrder GetExistingSalesOrder(string serie, int number)
		{
			return UnitOfWork.CurrentSession.QueryOver<SalesOrder>()
				    .Where(x => x.SerialNumber.SerieName == serie && x.SerialNumber.Number == number)							 
				    .TransformUsing(Transformers.DistinctRootEntity).List().SingleOrDefault();
		}

		private SalesOrder GetSalesOrder(XSalesOrder item, GlobalData global)
		{
			// The POS is validated before the ticket is saved, as in GetDeliveryNote.
			var pos = GetPos(item.Ticket.Pos.Id, global, Localize.Text(Res.Msg.MSG_SALES_ORDER_WITH_INVALID_POS, item.Ticket.Pos.Id, item.Serie, item.Number));
			var ticket = SaveTicket(item.Ticket, global);

            CreateSalesOrderParams salesOrderParams = new CreateSalesOrderParams(() => new SerialNumber(item.Serie, item.Number), ticket.BusinessDay, pos, ticket.OpenerUser, Enumerable.Empty<CollectAmount>(), 0);
		    // The creation date is forced to the ticket date, and the notes and delivery date are
		    // copied from the XML item.
		    SalesOrder salesOrder = SalesOrder.Create(salesOrderParams
                                                                              .ForceCreationDate(item.Ticket.Date)
                                                                              .SetNotes(item.Notes)
                                                                              .SetDeliveryDate(item.DeliveryDate), ticket);

			UnitOfWork.CurrentSession.Save(salesOrder);
			UnitOfWork.CurrentSession.Flush();

			return salesOrder;
		}
	}
}
