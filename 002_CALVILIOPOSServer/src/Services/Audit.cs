/*
 * Builds the human-readable text stored in audit events. EventBuilder collects a sender, an event
 * type, an optional ticket id, an action text and details. Its implicit conversion checks these
 * values and produces an AuditEventDTO stamped with the current time. The Event factories create
 * that builder, usually from a message's sender, and callers chain Text and Details before
 * converting. The Details overloads render a domain object or list as a block of labelled lines,
 * and the String overloads render the short one-line forms used inside those blocks and in action
 * texts. Labels are resolved in one language code read once, so the audit wording does not depend
 * on the language of the user who triggered the event.
 */
namespace CALVILIO.POS.Server.Services
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using Bus.Common.DTOs;
	using Bus.Common.Messages;
	using Bus.Sales.Catalogue.DTOs;
	using Bus.Sales.Tickets.DTOs;
	using Bus.Security.DTOs;
	using Bus.SystemManagement.DTOs;
	using Bus.Warehouse.DTOs;
	using Bus.Warehouse.Messages;
	using Common;
	using Common.Documents;
	using Common.Localization;
	using Common.Localization.Impl;
	using Common.Localization.Res;
	using Common.Ordering;
	using Common.Restaurant;
	using Common.Warehouse;
	using Domain;
	using Domain.Accounting;
	using Domain.Catalogue;
	using Domain.Display;
	using Domain.Documents;
	using Domain.Mailing;
	using Domain.Offers;
	using Domain.Ordering;
	using Domain.Printing.Labels;
	using Domain.Printing.Tickets;
	using Domain.Printing.Tickets.EscPos;
	using Domain.Printing.Tickets.Rdl;
	using Domain.Restaurant;
	using Domain.ScaleSystem;
	using Domain.Security;
	using Domain.Warehouse;
	using CALVILIO.Common.DBC;
	using CALVILIO.Common.Extensions;
	using CALVILIO.Common.System;
	using CALVILIO.Common.System.Impl;
	using JetBrains.Annotations;
	using Ordering;

	/// <summary>
	/// The class is static and holds no state besides the language code below, so its helpers can
	/// be called from any service without setup.
	/// </summary>
	public static class Audit
	{
		/// <summary>
		/// Read once, in the type initializer, from the default application language store on the
		/// file system. Every Localize.Text call below that passes it produces text in that
		/// language. If reading the store throws, the failure surfaces as a
		/// TypeInitializationException on the first use of Audit, and later uses keep failing the
		/// same way.
		/// </summary>
		private static readonly string DEFAULT_LANGUAGE_CODE = new DefaultApplicationLanguageStore(new FileSystem()).GetDefaultLanguageCode();

		#region Event Methods

		/// <summary>
		/// Fluent builder for one audit event. Create it through Event, set the action with Text
		/// (required) and optionally Details, then assign it where an AuditEventDTO is expected.
		/// Validation happens only in the implicit conversion, so an incomplete builder is reported
		/// at that point and not while it is being built.
		/// </summary>
		public class EventBuilder
		{
			private readonly SenderDTO sender;
			/// <summary>
			/// The Low initializer is overwritten by every constructor, so the stored type is
			/// always the one passed in.
			/// </summary>
			private readonly AuditEventType type = AuditEventType.Low;
			/// <summary>
			/// Null when the event is not tied to a ticket; the conversion rejects zero and
			/// negative ids.
			/// </summary>
			private readonly int? ticketId;
			/// <summary>
			/// Stays null until Text is called; the conversion requires it to be non-empty.
			/// </summary>
			private string action;
			/// <summary>
			/// Starts empty, so an event converted without any Details call still carries a
			/// non-null details string.
			/// </summary>
			private string details = string.Empty;

			public EventBuilder(SenderDTO sender, AuditEventType type)
			{
				this.sender = sender;
				this.type = type;
			}

			/// <summary>
			/// Chains to the two-argument constructor first, so sender and type are set before the
			/// ticket id.
			/// </summary>
			public EventBuilder(SenderDTO sender, AuditEventType type, int ticketId)
				: this(sender, type)
			{
				this.ticketId = ticketId;
			}

			/// <summary>
			/// Localizes the message with its arguments in the default language and stores it as
			/// the action. A second call replaces the first.
			/// </summary>
			public EventBuilder Text(LocalizableString localizableString, params object[] args)
			{
				this.action = Localize.Text(DEFAULT_LANGUAGE_CODE, localizableString, args);
				return this;
			}

			/// <summary>
			/// Fills the details field, which it shares with the string overload below, so
			/// whichever of the two runs last wins.
			/// </summary>
			public EventBuilder Details(LocalizableString localizableString, params object[] args)
			{
				this.details = Localize.Text(DEFAULT_LANGUAGE_CODE, localizableString, args);
				return this;
			}

			/// <summary>
			/// Overload for details that need no localization. The annotation lets tooling check
			/// placeholders against arguments. string.Format throws FormatException when a
			/// placeholder index exceeds the argument count, and because no provider is given,
			/// numbers and dates follow the current culture.
			/// </summary>
			[StringFormatMethod("format")]
			public EventBuilder Details(string format, params object[] args)
			{
				this.details = string.Format(format, args);
				return this;
			}

			/// <summary>
			/// Runs whenever a builder is passed or assigned as an AuditEventDTO. The checks run in
			/// order, so the first broken rule is the one reported: the type must not be Low,
			/// Medium or High, a sender must be present, a ticket id must be null or positive, and
			/// the action must not be empty.
			/// </summary>
			public static implicit operator AuditEventDTO(EventBuilder eventBuilder)
			{
				Check.Require(!eventBuilder.type.IsIn(AuditEventType.Low, AuditEventType.Medium, AuditEventType.High), "Lo eventos de tipo Low, Medium y High sólo existen por motivos de compatibilidad");
				
				Check.Require(eventBuilder.sender != null, "Debe indicar el emisor");

				Check.Require(eventBuilder.ticketId is null or > 0, "El id del ticket debe ser null o mayor que 0");

				Check.Require(!string.IsNullOrEmpty(eventBuilder.action), "La acción no puede ser vacía");

				// The timestamp is taken here, truncated to whole seconds, so it records the
				// moment of conversion rather than when the builder was created. The sender is
				// flattened into its user, POS, machine and application fields.
				return new AuditEventDTO(SystemTime.NowTruncToSeconds(), eventBuilder.sender.UserId, eventBuilder.sender.UserName, eventBuilder.sender.PosId, eventBuilder.sender.PosName, eventBuilder.sender.MachineName, eventBuilder.sender.ApplicationName, eventBuilder.action, eventBuilder.details, eventBuilder.type, eventBuilder.ticketId);
			}
		}

		/// <summary>
		/// Describes a category together with the products given in newProducts, which are listed
		/// by name under a count line. newProducts is enumerated twice, once for Count and once for
		/// the loop, so a lazily built sequence runs its query twice.
		/// </summary>
		public static string Details(Category category, IEnumerable<Product> newProducts)
		{
			var builder = new StringBuilder();

			builder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID), category.Id).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NAME), category.Name).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_SHOW_IN_POS), String(category.ShowInPos)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_VALID_FOR_ALL_POS_GROUPS), String(category.ValidForAllPosGroups)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_PRODUCTS), newProducts.Count()).AppendLine();

			foreach (var product in newProducts)
			{
				builder.Append("\t").AppendLine(String(product));
			}

			// POS groups are listed only when the category is restricted; a category valid for all
			// groups shows just the yes/no flag above.
			if (!category.ValidForAllPosGroups)
			{
				builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_VALID_POS_GROUPS));

				foreach (var posGroup in category.ValidPosGroups)
				{
					builder.Append("\t").AppendLine(String(posGroup));
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Lists a size group's values under a count line. GetValues is called twice, once to count
		/// and once to print each value through the matching String overload.
		/// </summary>
		public static string Details(SizeGroup group)
		{
			var builder = new StringBuilder();

			builder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID), group.Id).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NAME), group.Name).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_VALUES), group.GetValues().Count()).AppendLine();

			foreach (var value in group.GetValues())
			{
				builder.Append("\t").AppendLine(String(value));
			}

			return builder.ToString();
		}

		/// <summary>
		/// Mirrors the size-group overload for a colour group, with the same count-then-list
		/// layout.
		/// </summary>
		public static string Details(ColorGroup group)
		{
			var builder = new StringBuilder();

			builder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID), group.Id).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NAME), group.Name).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_VALUES), group.GetValues().Count()).AppendLine();

			foreach (var value in group.GetValues())
			{
				builder.Append("\t").AppendLine(String(value));
			}

			return builder.ToString();
		}

		/// <summary>
		/// Built-in permissions are listed by their description in the default language, then
		/// custom permissions by name. Both kinds are tab-indented under the name line, with no
		/// heading between them.
		/// </summary>
		public static string Details(UserProfile profile)
		{
			var builder = new StringBuilder();

			builder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID), profile.Id).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NAME), profile.Name).AppendLine();

			foreach (var perm in profile.GetPermissions())
			{
				builder.Append("\t").AppendLine(perm.GetDescription(DEFAULT_LANGUAGE_CODE));
			}

			foreach (var perm in profile.GetCustomPermissions())
			{
				builder.Append("\t").AppendLine(perm.Name);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Start and end times are written only when set, in HH:mm dd/MM/yyyy order with the hour
		/// first. The recipient section is added only when the emailing has at least one address,
		/// one tab-indented line per entry.
		/// </summary>
		public static string Details(Emailing emailing)
		{
			var builder = new StringBuilder();

			builder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID), emailing.Id).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_SUBJECT), emailing.Subject).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_CONTENT), emailing.Content).AppendLine();

			if (emailing.StartDate != null)
			{
				builder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_START_TIME), emailing.StartDate.Value.ToString("HH:mm dd/MM/yyyy"));
			}

			if (emailing.EndDate != null)
			{
				builder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_END_TIME), emailing.EndDate.Value.ToString("HH:mm dd/MM/yyyy"));
			}

			if (emailing.Emails.Any())
			{
				builder.AppendLine().AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ADDRESSEES));

				foreach (var email in emailing.Emails)
				{
					builder.Append("\t").AppendLine(String(email));
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Writes a header line followed by one tab-indented line per payment, so an empty sequence
		/// yields just the header. Each line shows the payment's net amount as built in
		/// String(DocumentPayment).
		/// </summary>
		public static string Details(IEnumerable<DocumentPayment> payments)
		{
			var builder = new StringBuilder();

			builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_PAYMENTS));

			foreach (var payment in payments)
			{
				builder.Append("\t").AppendLine(String(payment));
			}

			return builder.ToString();
		}

		/// <summary>
		/// Summarises a sales order in this order: customer, the ticket's net total, the order's
		/// own net amount under the prepay label, and the notes only when non-empty. The payment
		/// block from Details(payments) is appended at the end.
		/// </summary>
		public static string Details(SalesOrder salesOrder)
		{
			var builder = new StringBuilder();

			builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_CUSTOMER_NAME, String(salesOrder.Ticket.Customer)));
			builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_TOTAL_TICKET, salesOrder.Ticket.Amount.Net));
			builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_PREPAY, salesOrder.Amount.Net));
			if (!string.IsNullOrEmpty(salesOrder.Notes))
			{
				builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NOTES, salesOrder.Notes));
			}

			builder.Append(Details(salesOrder.Payments));

			return builder.ToString();
		}

		/// <summary>
		/// Same layout as the sales-order overload, applied to a delivery note and its ticket.
		/// </summary>
		public static string Details(DeliveryNote note)
		{
			var builder = new StringBuilder();

			builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_CUSTOMER_NAME, String(note.Ticket.Customer)));
			builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_TOTAL_TICKET, (note.Ticket.Amount.Net)));
			builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_PREPAY, (note.Amount.Net)));
			if (!string.IsNullOrEmpty(note.Notes))
			{
				builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NOTES, note.Notes));
			}

			builder.Append(Details(note.Payments));

			return builder.ToString();
		}

		/// <summary>
		/// Amounts are passed as format arguments to the localized labels. The incident line
		/// appears only when HasIncident is true.
		/// </summary>
		public static string Details(PosCloseOut closeOut)
		{
			var builder = new StringBuilder();

			builder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_BUSINESS_DAY), closeOut.BusinessDay).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_INITIAL_AMOUNT), closeOut.InitialAmount).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_EXPECTED_END_AMOUNT), closeOut.ExpectedEndAmount).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ACTUAL_END_AMOUNT), closeOut.ActualEndAmount).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_DISCREPANCY_AMOUNT), closeOut.DiscrepancyAmount).AppendLine();

			if (closeOut.HasIncident)
			{
				builder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_INCIDENT), closeOut.Incident).AppendLine();
			}

			return builder.ToString();
		}

		/// <summary>
		/// Company block ending with its address block. Details(Address) already ends each line
		/// with a newline, so the extra AppendLine leaves a blank line after the address.
		/// </summary>
		public static string Details(Company company)
		{
			return new StringBuilder()
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NAME, company.BusinessName))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_FISCAL_NAME, company.FiscalName))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_CIF, company.Cif))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_EMAIL, company.Email))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_PHONE, company.Telephone))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_WEB_PAGE, company.Web))
				.AppendLine(Details(company.Address))
				.ToString();
		}

		/// <summary>
		/// Writes four labelled address lines. The company, customer, supplier and warehouse
		/// overloads reuse it.
		/// </summary>
		public static string Details(Address address)
		{
			return new StringBuilder()
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ADDRESS, address.Street))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ZIPCODE, address.ZipCode))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_CITY, address.City))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_REGION, address.Region))
				.ToString();
		}

		/// <summary>
		/// DiscountRate is held as a fraction and shown multiplied by 100, so 0.15 prints as 15.
		/// The address block sits in the middle, and the final line either names the customer's
		/// price list or states that there is none.
		/// </summary>
		public static string Details(Customer customer)
		{
			var builder = new StringBuilder()
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID, customer.Id))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_FISCAL_NAME, customer.FiscalName))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_BUSINESS_NAME, customer.BusinessName))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_CIF, customer.Cif))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_CARD, customer.CardNumber))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_CONTACT, customer.ContactPerson))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_PHONE, customer.Telephone))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_DISCOUNT, customer.DiscountRate * 100))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_APPLY_SURCHARGE, String(customer.ApplySurcharge)))
				.AppendLine(Details(customer.Address))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_EMAILING, String(customer.SendMailing)))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_EMAIL, customer.Email))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_CUSTOMER_NOTES, customer.Notes))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_CUSTOMER_SHOW_NOTES, String(customer.ShowNotes)));

			if (customer.PriceList != null)
			{
				builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_CUSTOMER_PRICELIST, String(customer.PriceList)));
			}
			else
			{
				builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_CUSTOMER_NO_PRICELIST));
			}

			return builder.ToString();
		}

		/// <summary>
		/// Like the category overload, with an extra major-group line. That line is skipped when
		/// the family's group is the MajorGroup.Null sentinel rather than a real group; newProducts
		/// is likewise enumerated twice.
		/// </summary>
		public static string Details(Family family, IEnumerable<Product> newProducts)
		{
			var builder = new StringBuilder()
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID, family.Id))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NAME, family.Name))
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_VALID_FOR_ALL_POS_GROUPS), String(family.ValidForAllPosGroups)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_SHOW_IN_POS), String(family.ShowInPos)).AppendLine();

			if (family.MajorGroup != MajorGroup.Null)
			{
				builder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_MAJOR_GROUP), String(family.MajorGroup)).AppendLine();
			}

			builder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_PRODUCTS), newProducts.Count()).AppendLine();

			foreach (var product in newProducts)
			{
				builder.Append("\t").AppendLine(String(product));
			}

			if (!family.ValidForAllPosGroups)
			{
				builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_VALID_POS_GROUPS));

				foreach (var posGroup in family.ValidPosGroups)
				{
					builder.Append("\t").AppendLine(String(posGroup));
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Writes one yes/no line for each behaviour flag of the payment method, using the
		/// localized yes and no words.
		/// </summary>
		public static string Details(PaymentMethod method)
		{
			return new StringBuilder()
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID, method.Id))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NAME, method.Name))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_GIVE_CHANGE, String(method.GiveChange)))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_INCLUDE_BALANCE, String(method.IncludeInBalance)))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_OPEN_CASH_DRAWER, String(method.OpenCashDrawer)))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ALLOW_OVERPAID, String(method.AllowOverPaid)))
				.ToString();
		}

		/// <summary>
		/// Splits movements by the sign of QuantityInSaleUnit: positive ones are listed as added
		/// and negative ones as deleted, while zero-quantity movements appear in neither list. Both
		/// filters are lazy, so the source is enumerated up to four times and should be a
		/// collection. Each entry uses the movement's own ToString, indented with a tab and a
		/// space.
		/// </summary>
		public static string Details(IEnumerable<SerialNumberMovement> movements)
		{
			var builder = new StringBuilder();

			var deleted = movements.Where(x => x.QuantityInSaleUnit < 0);
			var created = movements.Where(x => x.QuantityInSaleUnit > 0);

			if (created.Any())
			{
				builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ADDED_SERIAL_NUMBERS));

				created.Each(x => builder.AppendLine(string.Format("\t {0}", x)));
			}

			if (deleted.Any())
			{
				builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_DELETED_SERIAL_NUMBERS));

				deleted.Each(x => builder.AppendLine(string.Format("\t {0}", x)));
			}

			return builder.ToString();
		}

		/// <summary>
		/// Describes a POS: name and group, the basic and standard invoice option blocks, the
		/// action after closing a ticket and the action display profile. For the scale and the
		/// customer display, serial-port settings follow the device's yes/no line only when that
		/// device is enabled.
		/// </summary>
		public static string Details(Pos pos)
		{
			var builder = new StringBuilder()
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID, pos.Id))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NAME, pos.Name))
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_POS_GROUP), String(pos.Group)).AppendLine()
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_PRINT_OPTIONS))
				.AppendFormat(Details(pos.BasicInvoiceOptions))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_INVOICE_PRINT_OPTIONS))
				.AppendLine(Details(pos.StandardInvoiceOptions))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_AFTER_CLOSE_TICKET_ACTION, String(pos.AfterCloseTicketAction)));
				builder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ACTION_DISPLAY_PROFILE, String(pos.ActionDisplayProfile)));
				builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ENABLE_SCALE, String(pos.ScaleConfiguration.ScaleEnabled)));
			if (pos.ScaleConfiguration.ScaleEnabled)
			{
				builder.Append(Details(pos.ScaleConfiguration.PortConfig));
			}
				builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ENABLE_DISPLAY, String(pos.CustomerDisplayConfiguration.DisplayEnabled)));
			if (pos.CustomerDisplayConfiguration.DisplayEnabled)
			{
				builder.Append(Details(pos.CustomerDisplayConfiguration.PortConfig));
			}

			return builder.ToString();
		}

		/// <summary>
		/// Writes five labelled lines for one serial port. The POS overload calls it only for
		/// enabled devices.
		/// </summary>
		private static string Details(SerialPortConfiguration port)
		{
			return new StringBuilder()
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_PORT, port.PortName))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_BAUD_RATE, port.BaudRate))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_DATA_BITS, port.DataBits))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_STOP_BITS, port.StopBits))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_HANDSHAKE, port.Handshake))
				.ToString();
		}

		/// <summary>
		/// Writes the template, printer name and print-mode lines for one document kind. The print
		/// mode is shown by its localized description.
		/// </summary>
		private static string Details(DocumentOptions options)
		{
			return new StringBuilder()
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_TEMPLATE, String(options.PrintTemplate)))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_PRINTER, options.PrinterName))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_PRINT_MODE, String(options.WhenPrint)))
				.ToString();
		}

		/// <summary>
		/// Full product description. Barcodes are joined with a line break plus a tab, so the first
		/// one sits on the label line and each further one is indented below it, shown as value,
		/// size name and colour name. The hide-line flag is derived: it reads yes only when
		/// PrintMode is ForceOff.
		/// </summary>
		public static string Details(Product product)
		{
			var builder = new StringBuilder()
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID, product.Id))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NAME, product.Name))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_VAT, String(product.Vat)))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_FAMILY, String(product.Family)))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_BARCODE, string.Join("\r\n\t", product.GetAllBarcodes().Select(x => string.Format("{0} {1} {2}", x.Value, x.Size.Name, x.Color.Name)).ToArray())))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_PLU, product.PriceLookUpCode))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_COST_PRICE, Currency.ToCurrencyAndSymbolString(product.CostPrice)))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_SALEABLE, String(product.Saleable)))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_SOLD_BY_WEIGHT, String(product.IsSoldByWeight)))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_HIDE_LINE_IF_PRICE_IS_ZERO, String(product.PrintMode == ProductPrintMode.ForceOff)))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_STOCK_CONTROL, String(product.HasStockControl)))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_PRODUCT_ORIGIN, String(product.Origin)))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_IS_SOLD_BY_SIZE_AND_COLOR, String(product.IsSoldBySizeAndColor)));
			
			// Size and colour groups are printed only for products sold by size and colour.
			if (product.IsSoldBySizeAndColor)
			{
				builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_SIZE_GROUP, String(product.SizeGroup)));
				builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_COLOR_GROUP, String(product.ColorGroup)));
			}

			// Only purchased and recipe products add origin-specific lines; any other origin goes
			// straight to the categories line.
			switch(product.Origin)
			{
				case ProductOrigin.Purchased:
					builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_PURCHASE_VAT, String(product.PurchaseVat)))
					.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_PURCHASE_TO_SALE_UNIT_FACTOR, product.PurchaseToSaleUnitFactor));
					// Suppliers are listed by fiscal name, each preceded by a line break and a
					// tab. GetRegularSuppliers is called once for the check and again for the
					// loop.
					if (product.GetRegularSuppliers().Any())
					{
						builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_REGULAR_SUPPLIERS));
						foreach (var supplier in product.GetRegularSuppliers())
						{
							builder.AppendFormat("\r\n\t{0}", supplier.FiscalName).AppendLine();
						}
					}
					break;
				case ProductOrigin.Recipe:
					// The recipe is rendered as the comma-separated names of its items' products.
					builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_RECIPE_COMPOSITION, String(product.Recipe)));
					break;
			}
			builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_CATEGORIES, product.CategorySummary));
			
			return builder.ToString();
		}

		/// <summary>
		/// Writes a header and then one tab-indented product name per item, in the order given.
		/// </summary>
		public static string Details(IEnumerable<SortableProductDTO> items)
		{
			var builder = new StringBuilder();

			builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_PRODUCT_LIST));

			foreach (var product in items)
			{
				builder.Append("\t").AppendLine(product.Name);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Same layout as the product list, applied to offers.
		/// </summary>
		public static string Details(IEnumerable<OfferInListDTO> items)
		{
			var builder = new StringBuilder();

			builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_OFFER_LIST));

			foreach (var offer in items)
			{
				builder.Append("\t").AppendLine(offer.Name);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Each line is prefixed by the group's type name, so families and categories can be told
		/// apart in one list. A line reads as a tab, the type name, a colon and the group name.
		/// </summary>
		public static string Details(IEnumerable<SortableProductGroupDTO> items)
		{
			var builder = new StringBuilder();

			builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_FAMILIES_AND_CATEGORIES));

			foreach (var productGroup in items)
			{
				builder.Append("\t").Append(productGroup.TypeName).Append(": ").AppendLine(productGroup.Name);
			}

			return builder.ToString();
		}

		/// <summary>
		/// The ticket type is shown by its description in the default language.
		/// </summary>
		public static string Details(PriceList priceList)
		{
			return new StringBuilder().AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID), priceList.Id).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NAME), priceList.Name).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_TICKET_TYPE), priceList.TicketType.GetDescription(DEFAULT_LANGUAGE_CODE)).AppendLine()
				.ToString();
		}

		/// <summary>
		/// Supplier block with the shared address block placed before the contact details.
		/// </summary>
		public static string Details(Supplier supplier)
		{
			return new StringBuilder().AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID, supplier.Id))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_FISCAL_NAME, supplier.FiscalName))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_BUSINESS_NAME, supplier.BusinessName))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_CIF, supplier.Cif))
				.AppendLine(Details(supplier.Address))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_CUSTOMER_CONTACT, supplier.ContactPerson))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_PHONE, supplier.Telephone))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_WEB, supplier.Web))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_EMAIL, supplier.Email))
				.ToString();
		}

		/// <summary>
		/// Writes the warehouse id and name, followed by its address block.
		/// </summary>
		public static string Details(Warehouse warehouse)
		{
			return new StringBuilder()
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID, warehouse.Id))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NAME, warehouse.Name))
				.AppendLine(Details(warehouse.Address)).ToString();
		}

		/// <summary>
		/// Rate is a fraction shown times 100, so 0.1 prints as 10. The discount's permission
		/// follows under its own heading, rendered by the custom-permission overload.
		/// </summary>
		public static string Details(NamedDiscount discount)
		{
			return new StringBuilder()
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID, discount.Id))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NAME, discount.Name))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_DISCOUNT, discount.Rate * 100))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_TYPE, discount.Type.GetDescription(DEFAULT_LANGUAGE_CODE)))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_PERMISSION))
				.AppendLine(Details(discount.Permission))
				.ToString();
		}

		/// <summary>
		/// The application type is shown by its description in the default language.
		/// </summary>
		public static string Details(CustomPermission permission)
		{
			return new StringBuilder()
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID, permission.Id))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NAME, permission.Name))
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_TYPE, permission.ApplicationType.GetDescription(DEFAULT_LANGUAGE_CODE)))
				.ToString();
		}

		/// <summary>
		/// Only enabled VAT rates are described; disabled ones are skipped without notice. Each
		/// rate block ends with an empty line to separate it from the next, and input with no
		/// enabled rate yields an empty string.
		/// </summary>
		public static string Details(IEnumerable<Vat> vats)
		{
			var builder = new StringBuilder();

			foreach (var vat in vats.Where(x => x.Enabled))
			{
				builder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID), (vat.Id)).AppendLine()
					.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NAME), (vat.Name)).AppendLine()
					.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_VAT_PERCENTAGE), (vat.VatPercentage)).AppendLine()
					.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_SURCHARGE_PERCENTAGE, vat.SurchargePercentage)).AppendLine().AppendLine();
			}

			return builder.ToString();
		}

		/// <summary>
		/// Header of an incoming delivery note, then one entry per line. The cash-discount label
		/// receives the currency symbol as its first argument and the amount as its second.
		/// DiscountRate is a fraction shown times 100.
		/// </summary>
		public static string Details(IncomingDeliveryNote note)
		{
			var builder = new StringBuilder()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID), (note.Id)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_SUPPLIER), String(note.Supplier)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_WAREHOUSE), String(note.Warehouse)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_DOCUMENT_NUMBER), note.DocumentNumber).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_DATE), note.Date).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_DISCOUNT_PERCENTAGE), note.DiscountRate * 100).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_CASH_DISCOUNT), Currency.Symbol, note.CashDiscount).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_GROSS_AMOUNT), note.Amount.Gross).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NET_AMOUNT), note.Amount.Net).AppendLine();

			builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_LINES));

			// Each line shows product, quantity and price per purchase unit, line discounts only
			// when present, and the total. Optional indented lot and serial-number lines follow
			// beneath it.
			foreach (var line in note.Lines)
			{
				builder.Append("\t")
					.Append(String(line.Product))
					.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_QUANTITY_IN_PURCHASE_UNIT), line.QuantityInPurchaseUnit)
					.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_PRICE_PER_PURCHASE_UNIT), line.PricePerPurchaseUnit);

				if (line.HasCashDiscount)
				{
					builder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_LINE_CASH_DISCOUNT), line.CashDiscount);
				}

				if (line.HasDiscountRate)
				{
					builder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_LINE_DISCOUNT_PERCENTAGE), line.DiscountPercentage);
				}

				builder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_TOTAL), line.TotalAmount).AppendLine();

				// Lot.Null is the sentinel for a line without a lot, so only real lots get a line.
				if (line.Lot != Lot.Null)
				{
					builder.Append("\t")
						.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_LOT_IN_AUDIT_STRING), line.Lot.Number)
						.AppendLine();
				}

				if (line.SerialNumbers.Any())
				{
					line.SerialNumbers.Each(sn => builder
						.Append("\t")
						.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_SERIAL_NUMBER_IN_AUDIT_STRING), sn)
						.AppendLine()
						);
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// The dates go through String(DateTime?), so a missing date prints empty and a midnight
		/// value prints without a time. Notes get a label line of their own, followed by the text
		/// and an empty line.
		/// </summary>
		public static string Details(Lot lot)
		{
			var builder = new StringBuilder()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID), lot.Id).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_LOT_NUMBER), lot.Number).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_LOT_PRODUCT), String(lot.Product)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_PACKING_DATE), String(lot.PackingDate)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_EXPIRATION_DATE), String(lot.ExpirationDate)).AppendLine()
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NOTES))
				.AppendLine(lot.Notes)
				.AppendLine();

			// Movements are listed one per line as date, quantity in sale units and the localized
			// source type, separated by semicolons. The section is omitted when there are none,
			// and the result of GetMovements is enumerated once for the check and again for the
			// loop.
			var movements = lot.GetMovements();

			if (movements.Any())
			{
				builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_MOVEMENTS));

				foreach (var movement in movements)
				{
					builder
						.Append("\t")
						.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_DATE), movement.Date)
						.Append("; ")
						.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_QUANTITY_IN_SALE_UNITS), movement.QuantityInSaleUnit)
						.Append("; ")
						.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_MOVEMENT_TYPE), movement.Source.Type.GetDescription(DEFAULT_LANGUAGE_CODE))
						.AppendLine();
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Same layout as the incoming-delivery-note overload, with ordered and delivered dates.
		/// Each line shows both ordered and delivered quantities in purchase units; lots and serial
		/// numbers are not shown.
		/// </summary>
		public static string Details(PurchaseOrder order)
		{
			var builder = new StringBuilder()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID), (order.Id)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_SUPPLIER), String(order.Supplier)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_WAREHOUSE), String(order.Warehouse)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_DOCUMENT_NUMBER), order.DocumentNumber).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ORDERED_DATE), order.OrderDate).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_DELIVERED_DATE), order.DeliveryDate).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_DISCOUNT_PERCENTAGE), order.DiscountRate * 100).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_CASH_DISCOUNT), Currency.Symbol, order.CashDiscount).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_GROSS_AMOUNT), order.Amount.Gross).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NET_AMOUNT), order.Amount.Net).AppendLine();

			builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_LINES));

			foreach (var line in order.Lines)
			{
				builder.Append("\t")
					.Append(String(line.Product))
					.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ORDERED_QUANTITY_IN_PURCHASE_UNIT), line.OrderedQuantityInPurchaseUnit)
					.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_DELIVERED_QUANTITY_IN_PURCHASE_UNIT), line.DeliveredQuantityInPurchaseUnit)
					.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_PRICE_PER_PURCHASE_UNIT), line.PricePerPurchaseUnit);

				if (line.HasCashDiscount)
				{
					builder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_LINE_CASH_DISCOUNT), line.CashDiscount);
				}

				if (line.HasDiscountRate)
				{
					builder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_LINE_DISCOUNT_PERCENTAGE), line.DiscountPercentage);
				}

				builder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_TOTAL), line.TotalAmount).AppendLine();
			}

			return builder.ToString();
		}

		/// <summary>
		/// Inventory header, then one line per product. Each line shows the expected stock and,
		/// through one label, the actual stock together with the difference, all in sale units.
		/// </summary>
		public static string Details(Inventory inventory)
		{
			var builder = new StringBuilder()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID), (inventory.Id)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_DATE), inventory.Date).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_WAREHOUSE), String(inventory.Warehouse)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_REASON), inventory.Reason).AppendLine();

			builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_LINES));

			foreach (var line in inventory.Lines)
			{
				builder.Append("\t")
					.Append(String(line.Product))
					.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_EXPECTED_STOCK), line.ExpectedStockInSaleUnit)
					.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ACTUAL_STOCK), line.ActualStockInSaleUnit, line.DifferenceInSaleUnit)
					.AppendLine();
			}

			return builder.ToString();
		}

		/// <summary>
		/// The source warehouse is written only for transfers and comes first. The destination line
		/// is always written with the same label, so a transfer shows two warehouse lines in
		/// from-to order.
		/// </summary>
		public static string Details(StockChange stockChange)
		{
			var builder = new StringBuilder()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID), (stockChange.Id)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_DATE), stockChange.Date).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_TYPE), stockChange.Type.GetDescription(DEFAULT_LANGUAGE_CODE)).AppendLine();

			if (stockChange.Type == StockChangeType.Transfer)
			{
				builder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_WAREHOUSE), String(stockChange.FromWarehouse)).AppendLine();
			}

			builder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_WAREHOUSE), String(stockChange.ToWarehouse)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_REASON), stockChange.Reason).AppendLine();

			builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_LINES));

			// Each line shows product and quantity in sale units. The lot follows when it is not
			// the Lot.Null sentinel, then one line per serial number.
			foreach (var line in stockChange.Lines)
			{
				builder.Append("\t")
					.Append(String(line.Product))
					.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_QUANTITY), line.QuantityInSaleUnit)
					.AppendLine();

				if (line.Lot != Lot.Null)
				{
					builder.Append("\t")
						.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_LOT_IN_AUDIT_STRING), line.Lot.Number)
						.AppendLine();
				}

				if (line.SerialNumbers.Any())
				{
					line.SerialNumbers.Each(sn => builder
						.Append("\t")
						.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_SERIAL_NUMBER_IN_AUDIT_STRING), sn)
						.AppendLine()
						);
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Writes one line per recalculated product with its old and new cost price; an empty array
		/// yields an empty string.
		/// </summary>
		public static string Details(CalculatedCostPriceDTO[] costPrices) {
			var builder = new StringBuilder();

			costPrices.Each(x => builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_CALCULATED_COST_PRICE, x.ProductName, x.OldCostPrice, x.NewCostPrice)));

			return builder.ToString();
		}

		/// <summary>
		/// Returns a single line with the fiscal name and CIF, not a multi-line block.
		/// </summary>
		public static string Details(BuyerCustomer customer)
		{
			return Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_CUSTOMER_AND_CIF, customer.FiscalName, customer.Cif);
		}

		/// <summary>
		/// Template identity and base configuration, followed by the shared template-parameter
		/// flags.
		/// </summary>
		public static string Details(EscPosTemplate template)
		{
			return new StringBuilder()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID), (template.Id)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NAME), (template.Name)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_BASE_TEMPLATE), (template.Configuration.Description)).AppendLine()
				.Append(Details(template.Parameters))
				.ToString();
		}

		/// <summary>
		/// Scale counter settings, with its category and price list shown by name only.
		/// </summary>
		public static string Details(ScaleCounter counter)
		{
			return new StringBuilder()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID), (counter.Id)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NAME), (counter.Name)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_COUNTER_NUMBER), (counter.Number)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_SCALE_COUNT), (counter.ScaleCount)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_SCALE_COUNTER_KEY_TABLES), counter.KeyTables).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_SCALE_COUNTER_KEY_TABLE_COLUMNS), counter.KeyTableColumns).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_SCALE_COUNTER_KEY_TABLE_ROWS), counter.KeyTableRows).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_CATEGORY), (counter.Category.Name)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_PRICE_LIST), (counter.PriceList.Name)).AppendLine()
				.ToString();
		}

		/// <summary>
		/// Same shape as the ESC/POS overload, with the body description in place of the base
		/// configuration.
		/// </summary>
		public static string Details(RdlTemplate template)
		{
			return new StringBuilder()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID), (template.Id)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NAME), (template.Name)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_TEMPLATE_BODY_DESCRIPTION), (template.Body.Description)).AppendLine()
				.Append(Details(template.Parameters))
				.ToString();
		}

		/// <summary>
		/// Three yes/no flags shared by both template overloads.
		/// </summary>
		private static string Details(TemplateParameters parameters)
		{
			return new StringBuilder()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_SHOW_TICKET_NOT_PAID), String(parameters.ShowTicketNotPaid)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_SHOW_FREE_LINES), String(parameters.ShowFreeLines)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_SHOW_TIME), String(parameters.ShowTime)).AppendLine()
				.ToString();
		}

		/// <summary>
		/// Writes the close-out inclusion flags, the auto-close time and the series chosen for each
		/// document kind. Each setting is rendered through its matching String overload.
		/// </summary>
		public static string Details(SystemSettings settings)
		{
			return new StringBuilder()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_INCLUDE_FAMILY_SALES), String(settings.IncludeFamilySalesInSystemCloseOut)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_INCLUDE_PRODUCT_SALES), String(settings.IncludeProductSalesInSystemCloseOut)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_INCLUDE_USER_SALES), String(settings.IncludeUserSalesInSystemCloseOut)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_AUTO_CLOSE_TIME), String(settings.AutoCloseTime)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_BASIC_INVOICE_SERIE), String(settings.BasicInvoiceSerie)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_STANDARD_INVOICE_SERIE), String(settings.StandardInvoiceSerie)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_BASIC_REFUND_SERIE), String(settings.BasicRefundSerie)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_STANDARD_REFUND_SERIE), String(settings.StandardRefundSerie)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_DELIVERY_NOTE_SERIE), String(settings.DeliveryNoteSerie)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_SALES_ORDER_SERIE), String(settings.SalesOrderSerie)).AppendLine()
				.ToString();
		}

		/// <summary>
		/// One line per frame: name, start and end in 24-hour HH:mm. A frame named Lunch from 13:00
		/// to 16:00 reads Lunch: 13:00 - 16:00.
		/// </summary>
		public static string Details(IEnumerable<TimeFrame> frames)
		{
			var builder = new StringBuilder();

			foreach (var frame in frames)
			{
				builder.AppendFormat("{0}: {1:HH:mm} - {2:HH:mm}", frame.Name, frame.Start, frame.End).AppendLine();
			}

			return builder.ToString();
		}

		/// <summary>
		/// The name and heading are written first. Aggregate then seeds the fold with that same
		/// builder and appends each included event's localized description on its own tab-indented
		/// line, so the result is one block in event order.
		/// </summary>
		public static string Details(IAuditQuery queryToDelete)
		{
			var queryBuilder = new StringBuilder();
			queryBuilder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NAME), queryToDelete.Name).AppendLine();
			queryBuilder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_INCLUDED_EVENTS)).AppendLine();
			return queryToDelete.Events
				.Select(x => x.GetDescription(DEFAULT_LANGUAGE_CODE))
				.Aggregate(queryBuilder, (bld, desc) => bld.AppendFormat("\t{0}", desc).AppendLine())
				.ToString();
		}

		public static string Details(MajorGroup group)
		{
			var builder = new StringBuilder()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NAME), group.Name).AppendLine();

			return builder.ToString();
		}

		/// <summary>
		/// User block with the profile name and the show-in-POS flag.
		/// </summary>
		public static string Details(User user)
		{
			var builder = new StringBuilder()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID), user.Id).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NAME), user.Name).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_PROFILE), String(user.Profile)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_SHOW_IN_POS), String(user.ShowInPos)).AppendLine();

			return builder.ToString();
		}

		/// <summary>
		/// Starts with the number of schedules, then describes each one. Schedules is enumerated
		/// twice, once for the count and once for the loop.
		/// </summary>
		public static string Details(PriceListScheduler scheduler)
		{
			var builder = new StringBuilder();

			builder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ESTABLISHED_SCHEDULES), scheduler.Schedules.Count()).AppendLine();

			foreach (var schedule in scheduler.Schedules)
			{
				builder.Append(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_SCHEDULE_DATE_KIND, schedule.DateKind.GetDescription(DEFAULT_LANGUAGE_CODE)));
				// A single date prints one day and month, and a range prints both ends, each
				// followed by a line break. For any other kind nothing follows the kind text and
				// no line break is added here, so the description below continues on the same
				// line.
				if (schedule.DateKind == PriceListScheduleDateKind.SingleDate)
				{
					builder.AppendFormat(" ({0:dd/MM})", schedule.FromDate).AppendLine();
				}
				else if (schedule.DateKind == PriceListScheduleDateKind.DateRange)
				{
					builder.AppendFormat(" ({0:dd/MM} - {1:dd/MM})", schedule.FromDate, schedule.ToDate).AppendLine();
				}
				// Collects the localized names of the enabled weekdays in Monday-to-Sunday order.
				// With Monday and Friday set, they join as those two names separated by a comma;
				// with none set, the list is empty.
				var delimitedDays = new List<string>();
				if (schedule.Monday) { delimitedDays.Add(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_MONDAY)); }
				if (schedule.Tuesday) { delimitedDays.Add(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_TUESDAY)); }
				if (schedule.Wednesday) { delimitedDays.Add(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_WEDNESDAY)); }
				if (schedule.Thursday) { delimitedDays.Add(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_THURSDAY)); }
				if (schedule.Friday) { delimitedDays.Add(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_FRIDAY)); }
				if (schedule.Saturday) { delimitedDays.Add(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_SATURDAY)); }
				if (schedule.Sunday) { delimitedDays.Add(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_SUNDAY)); }
				// Price list, POS, start and end time, and the day list fill the description's
				// five placeholders in that order.
				builder.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_SCHEDULE_DESCRIPTION), schedule.PriceList.Name, schedule.Pos.Name, schedule.StartTime, schedule.EndTime, string.Join(", ", delimitedDays.ToArray())).AppendLine();
			}

			return builder.ToString();
		}

		/// <summary>
		/// Shows the last number used as NewNextNumber minus one, so a next number of 101 prints as
		/// 100. The document type is written by its enum member name, not a localized description.
		/// Enum.GetName yields null for an undefined value, which prints as empty.
		/// </summary>
		public static string Details(SerieForEditionDTO serie)
		{
			var builder = new StringBuilder()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_ID), serie.Id).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NAME), serie.Name).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_PROFILE), Enum.GetName(typeof(DocumentType),serie.DocumentType)).AppendLine()
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_LAST_NUMBER), serie.NewNextNumber - 1).AppendLine();

			return builder.ToString();
		}

		/// <summary>
		/// Appointment block with opener POS, user, customer, notes and status. The closer POS and
		/// user are added only once the status is no longer Pending, each on its own line without a
		/// label.
		/// </summary>
		public static string Details(Appointment appointment)
		{
			var builder = new StringBuilder()
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_DATE, appointment.Date))
				.Append(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_POS)).Append(String(appointment.OpenerPos)).AppendLine()
				.Append(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_USER)).Append(String(appointment.OpenerUser)).AppendLine()
				.Append(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_CUSTOMER)).Append(String(appointment.Customer)).AppendLine()
				.Append(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NOTES)).AppendLine(appointment.Notes)
				.AppendFormat(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_STATUS), appointment.Status.GetDescription(DEFAULT_LANGUAGE_CODE)).AppendLine();

			if (appointment.Status != AppointmentStatus.Pending)
			{
				builder.Append(String(appointment.CloserPos)).AppendLine()
					.Append(String(appointment.CloserUser)).AppendLine();
			}

			return builder.ToString();
		}

		/// <summary>
		/// Joins the items with the platform newline. Unlike the builder-based overloads, the
		/// result has no trailing line break, and an empty array yields an empty string.
		/// </summary>
		public static string Details(string[] items)
		{
			return string.Join(Environment.NewLine, items);
		}

		/// <summary>
		/// Writes the offer name with its type description in parentheses on one line, then
		/// FromDate and ToDate on separate lines under the same date label.
		/// </summary>
		public static string Details(Offer offer)
		{
			var builder = new StringBuilder();
			builder
				.Append(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NAME, offer.Name))
				.AppendFormat("({0})", offer.Type.GetDescription(DEFAULT_LANGUAGE_CODE)).AppendLine();
			builder
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_DATE, offer.FromDate));
			builder
				.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_DATE, offer.ToDate));
			return builder.ToString();
		}
		#endregion
		/// <summary>
		/// Lists each training user as id and name, tab-indented under a heading.
		/// </summary>
		public static string Details(TrainingSettingsDTO settings)
		{
			var builder = new StringBuilder();
			builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_TRAINING_USERS));
			foreach (var user in settings.TrainingUsers)
			{
				builder.AppendFormat("\t{0} - {1}", user.Id, user.Name).AppendLine();
			}
			return builder.ToString();
		}

		/// <summary>
		/// Lists each coupon sale format as id and name, tab-indented under a heading.
		/// </summary>
		public static string Details(CouponSettingsDTO settings)
		{
			var builder = new StringBuilder();
			builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_COUPON_FORMATS));
			foreach (var format in settings.CouponSaleFormats)
			{
				builder.AppendFormat("\t{0} - {1}", format.Id, format.Name).AppendLine();
			}
			return builder.ToString();
		}

		/// <summary>
		/// The heading names the supplier by fiscal name; each product it was added to follows as
		/// id and name.
		/// </summary>
		public static string Details(UpdateRegularSuppliersRequest request)
		{
			var builder = new StringBuilder();
			builder.AppendLine(Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_REGULAR_SUPPLIER_ADDED, request.Supplier.FiscalName));
			foreach(var product in request.Products)
			{
				builder.AppendFormat("\t{0} - {1}", product.Id, product.Name).AppendLine();
			}
			return builder.ToString();
		}

		#region String Methods

		/// <summary>
		/// Takes the sender carried by the message. The message must have one, or the later
		/// conversion fails its sender check.
		/// </summary>
		public static EventBuilder Event(AuditEventType eventType, AbstractMessage messageWithSender)
		{
			return new EventBuilder(messageWithSender.Sender, eventType);
		}

		/// <summary>
		/// Ties the event to a ticket. The id must be positive, or the conversion rejects it.
		/// </summary>
		public static EventBuilder Event(AuditEventType eventType, AbstractMessage messageWithSender, int ticketId)
		{
			return new EventBuilder(messageWithSender.Sender, eventType, ticketId);
		}

		/// <summary>
		/// For callers that hold a sender without a message.
		/// </summary>
		public static EventBuilder Event(AuditEventType eventType, SenderDTO sender)
		{
			return new EventBuilder(sender, eventType);
		}

		/// <summary>
		/// Document reference as series name and number joined by a hyphen, so series A and number
		/// 42 give A-42. The delivery-note and serial-number overloads use the same shape.
		/// </summary>
		public static string String(Invoice invoice)
		{
			return string.Format("{0}-{1}", invoice.SerialNumber.SerieName, invoice.SerialNumber.Number);
		}

		public static string String(DeliveryNote deliveryNote)
		{
			return string.Format("{0}-{1}", deliveryNote.SerialNumber.SerieName, deliveryNote.SerialNumber.Number);
		}

		/// <summary>
		/// Formats the line's quantity and product name through the line-description message.
		/// </summary>
		public static string String(TicketLine line)
		{
			var builder = new StringBuilder(line.Product.ProductName);

			return Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_LINE_DESCRIPTION, line.Quantity, builder);
		}

		public static string String(SoldProductDTO product)
		{
			return product.Name;
		}

		/// <summary>
		/// This and most of the one-line overloads below return just one field of the entity
		/// through a {0} format, which prints an empty string when that field is null.
		/// </summary>
		public static string String(Product product)
		{
			return string.Format("{0}", product.Name);
		}

		public static string String(Category category)
		{
			return string.Format("{0}", category.Name);
		}

		public static string String(UserProfile profile)
		{
			return string.Format("{0}", profile.Name);
		}

		public static string String(Emailing emailing)
		{
			return string.Format("{0}", emailing.Subject);
		}

		public static string String(EmailDelivery emailDelivery)
		{
			// Fiscal name followed by the email address in parentheses.
			return string.Format("{0} ({1})", emailDelivery.CustomerFiscalName, emailDelivery.CustomerEmail);
		}

		/// <summary>
		/// Shows what the payment actually contributed: paid minus change, in the current culture's
		/// currency format. Paying 50 with 12.30 change prints the method name and 37.70 in that
		/// currency.
		/// </summary>
		public static string String(DocumentPayment payment)
		{
			return string.Format("{0}: {1:c}", payment.Method.Name, payment.PaidAmount - payment.ChangeAmount);
		}

		public static string String(BuyerCustomerDTO customer)
		{
			return string.Format("{0}", customer.FiscalName);
		}

		public static string String(BuyerCustomer customer)
		{
			return string.Format("{0}", customer.FiscalName);
		}

		/// <summary>
		/// A negative amount selects the outgoing-cash message, and any other amount, zero
		/// included, selects the incoming one. Both receive amount, provider and description in
		/// that order.
		/// </summary>
		public static string String(CashTransaction transaction)
		{
			return transaction.Amount < 0
					? Localize.Text(Msg.MSG_OUTPUT_CASH_TRANSACTION_DESCRIPTION, transaction.Amount, transaction.Provider, transaction.Description)
					: Localize.Text(Msg.MSG_INPUT_CASH_TRANSACTION_DESCRIPTION, transaction.Amount, transaction.Provider, transaction.Description);
		}

		/// <summary>
		/// Returns the comma-separated product names of the recipe items in recipe order; an empty
		/// recipe gives an empty string.
		/// </summary>
		private static string String(IEnumerable<RecipeItem> recipe)
		{
			return string.Join(", ", recipe.Select(item => item.Product.Name).ToArray());
		}

		private static string String(Vat vat)
		{
			return vat.Name;
		}

		/// <summary>
		/// This overload and the next two show the enum value by its description in the default
		/// language rather than by its member name.
		/// </summary>
		private static string String(ProductOrigin origin)
		{
			return origin.GetDescription(DEFAULT_LANGUAGE_CODE);
		}

		private static string String(WhenPrint whenPrint)
		{
			return whenPrint.GetDescription(DEFAULT_LANGUAGE_CODE);
		}

		private static string String(FlowAction action)
		{
			return action.GetDescription(DEFAULT_LANGUAGE_CODE);
		}

		/// <summary>
		/// Localized yes or no, used for the boolean flags in the Details overloads.
		/// </summary>
		public static string String(bool value)
		{
			return value ? Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_YES) : Localize.Text(DEFAULT_LANGUAGE_CODE, Msg.MSG_NO);
		}

		public static string String(Customer customer)
		{
			return string.Format("{0}", customer.FiscalName);
		}

		public static string String(PrintTemplate template)
		{
			return string.Format("{0}", template.Name);
		}

		public static string String(Family family)
		{
			return string.Format("{0}", family.Name);
		}

		public static string String(PosGroup group)
		{
			return string.Format("{0}", group.Name);
		}

		public static string String(PaymentMethod payment)
		{
			return string.Format("{0}", payment.Name);
		}

		/// <summary>
		/// Null prints empty. A value exactly at midnight prints only dd/MM/yyyy; any other value
		/// prints time first as HH:mm:ss dd/MM/yyyy, so 14:05:09 on a given day shows that time
		/// followed by the date.
		/// </summary>
		public static string String(DateTime? date)
		{
			if (date == null) return "";

			if (date.Value == date.Value.Date) return date.Value.ToString("dd/MM/yyyy");

			return date.Value.ToString("HH:mm:ss dd/MM/yyyy");
		}

		public static string String(Pos pos)
		{
			return string.Format("{0}", pos.Name);
		}

		/// <summary>
		/// Returns the name with the discount type's localized description in parentheses, so two
		/// discounts with the same name but different types read differently.
		/// </summary>
		public static string String(NamedDiscount discount)
		{
			return string.Format("{0} ({1})", discount.Name, discount.Type.GetDescription(DEFAULT_LANGUAGE_CODE));
		}

		public static string String(PriceList priceList)
		{
			return string.Format("{0}", priceList.Name);
		}

		public static string String(MajorGroup majorGroup)
		{
			return string.Format("{0}", majorGroup.Name);
		}

		public static string String(ScaleCounter counter)
		{
			return string.Format("{0}", counter.Name);
		}

		public static string String(Lot lot)
		{
			return string.Format("{0}", lot.Number);
		}

		public static string String(EplLabel eplLabel)
		{
			return string.Format("{0}", eplLabel.Name);
		}

		public static string String(Supplier supplier)
		{
			return string.Format("{0}", supplier.FiscalName);
		}

		public static string String(Warehouse warehouse)
		{
			return string.Format("{0}", warehouse.Name);
		}

		/// <summary>
		/// Fiscal name with the CIF in parentheses.
		/// </summary>
		public static string String(Company company)
		{
			return string.Format("{0} ({1})", company.FiscalName, company.Cif);
		}

		public static string String(User user)
		{
			return string.Format("{0}", user.Name);
		}

		public static string String(ColorGroup group)
		{
			return string.Format("{0}", group.Name);
		}

		public static string String(IncomingDeliveryNote incomingDeliveryNote)
		{
			return string.Format("{0}", incomingDeliveryNote.DocumentNumber);
		}

		public static string String(PurchaseOrder purchaseOrder)
		{
			return string.Format("{0}", purchaseOrder.DocumentNumber);
		}

		public static string String(Inventory inventory)
		{
			return string.Format("{0}", inventory.Reason);
		}

		public static string String(StockChange stockChange)
		{
			return string.Format("{0}", stockChange.Reason);
		}

		/// <summary>
		/// Name with the group's localized type in parentheses.
		/// </summary>
		private static string String(IProductGroup productGroup)
		{
			return string.Format("{0} ({1})", productGroup.Name, productGroup.Type.GetDescription(DEFAULT_LANGUAGE_CODE));
		}

		public static string String(PurchasedProduct product)
		{
			return string.Format("{0}", product.Name);
		}

		public static string String(StockedProduct product)
		{
			return string.Format("{0}", product.Name);
		}

		public static string String(IAuditQuery query)
		{
			return query.Name;
		}

		private static string String(SupplierDetails supplier)
		{
			return string.Format("{0}", supplier.FiscalName);
		}

		public static string String(Size size)
		{
			return string.Format("{0}", size.Name);
		}

		/// <summary>
		/// Colour name, a hyphen and its RGB components, so a colour named Red with components 255,
		/// 0 and 0 prints Red-RGB(255,0,0).
		/// </summary>
		public static string String(Color color)
		{
			return string.Format("{0}-{1}", color.Name, "RGB(" + color.Value.R + "," + color.Value.G + "," + color.Value.B + ")");
		}

		public static string String(SerieForEditionDTO serie)
		{
			return string.Format("{0}", serie.Name);
		}

		private static string String(Serie serie)
		{
			return string.Format("{0}", serie.Name);
		}

		/// <summary>
		/// Rebuilds the span as a time of day on a fixed base date only to format it as HH:mm:ss.
		/// Whole days are dropped, so one day, 2 hours, 3 minutes and 4 seconds prints 02:03:04. A
		/// null span prints empty, and negative components are rejected by the DateTime constructor
		/// with ArgumentOutOfRangeException.
		/// </summary>
		private static string String(TimeSpan? timeSpan)
		{
			if (timeSpan == null) return string.Empty;

			var ts = timeSpan.Value;
			var dateTime = new DateTime(1900, 1, 1, ts.Hours, ts.Minutes, ts.Seconds);
			return dateTime.ToString("HH:mm:ss");
		}

		/// <summary>
		/// Same series-hyphen-number shape as the invoice overload.
		/// </summary>
		public static string String(SerialNumber serialNumber)
		{
			return string.Format("{0}-{1}", serialNumber.SerieName, serialNumber.Number);
		}
		public static string String(SizeGroup group)
		{
			return string.Format("{0}", group.Name);
		}

		public static string String(ActionDisplayProfile displayProfile)
		{
			return string.Format("{0}", displayProfile.Name);
		}

		public static string String(Offer offer)
		{
			return string.Format("{0}", offer.Name);
		}
		#endregion
	}
}
