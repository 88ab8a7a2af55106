/*
 * Turns a ticket, delivery note, sales order, cancellation or invoice into one flat
 * PrintedDocument of strings, amounts, lines, taxes and payments, and builds the ESC/POS body
 * template text that reads that document. The ticket, delivery note and sales order paths go
 * through Sale, which fills the shared fields, and each From then sets its own pending amount and
 * notes. A cancellation reuses the ticket path and overrides a few fields. Invoices build their
 * lines from all items and make refund lines negative. Line maps each source line to a
 * PrintedLine, and AsGift later clears prices on the document and on every line so the template's
 * HasPrices conditions hide them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Domain.Printing.Data
{
    // What a printed sale document shows, the same for a ticket, an invoice, a delivery note, a sales order or a
    // cancellation; the print templates' body reads it as "Document".
    public class PrintedDocument
    {
        public string Title { get; set; }
        public string Number { get; set; }
        public DateTime Date { get; set; }
        public string PosName { get; set; }
        public string UserName { get; set; }
        public BuyerCustomer Customer { get; set; }
        /// <summary>
        /// Every From method fills Lines, Taxes and Payments through ToArray, so they are never
        /// null on those paths. AsGift loops over Lines, so a document built any other way must set
        /// Lines before calling it.
        /// </summary>
        public PrintedLine[] Lines { get; set; }
        public TaxAmount[] Taxes { get; set; }
        public decimal Total { get; set; }
        public PrintedPayment[] Payments { get; set; }
        public decimal Change { get; set; }
        /// <summary>
        /// Stays at zero unless a From method sets it. The body template prints it inside {#if
        /// Document.Pending}.
        /// </summary>
        public decimal Pending { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Set after construction by InvoicePrintData. The template's title line appends " (COPY)"
        /// when it is true.
        /// </summary>
        public bool IsCopy { get; set; }

        // A gift ticket shows the products without prices, taxes or payments.
        public bool IsGift { get; private set; }

        /// <summary>
        /// Changes this instance and returns it for chaining, as in From(ticket).AsGift(). IsGift
        /// has a private setter, so this is the only way to turn it on, and nothing turns it back
        /// off.
        /// </summary>
        public PrintedDocument AsGift()
        {
            IsGift = true;
            foreach (var line in Lines)
                line.HasPrices = false;
            return this;
        }

        /// <summary>
        /// Document-level switch for the whole totals, taxes, payments, change and pending block.
        /// The per-line HasPrices flags are separate, and only AsGift keeps the two in step.
        /// </summary>
        public bool HasPrices
        {
            get { return !IsGift; }
        }

        public static PrintedDocument From(Ticket ticket)
        {
            // A ticket is numbered by its Id rather than a serial number. Pending is copied from
            // the ticket, and Notes stay null.
            var document = Sale("TICKET", ticket.Id.ToString(), ticket.CreationDate, ticket.Pos, ticket.OpenerUser, ticket.Customer, ticket.Lines,
                ticket.Amount, ticket.Payments);
            document.Pending = ticket.PendingAmount;
            return document;
        }

        public static PrintedDocument From(DeliveryNote note)
        {
            var document = Sale("DELIVERY NOTE", Convert.ToString(note.SerialNumber), note.CreationDate, note.Pos, note.User, note.Customer, note.Lines,
                note.Amount, note.Payments);
            // Pending has no floor here, unlike the invoice path. For example, total 30 with
            // payments of 35 gives -5.
            document.Pending = note.Amount.Total - note.Payments.Amount;
            document.Notes = note.Notes;
            return document;
        }

        public static PrintedDocument From(SalesOrder order)
        {
            // The lines come from the order's ticket, so order.Ticket must be set. The printed
            // date is the order date, not a creation date.
            var document = Sale("SALES ORDER", Convert.ToString(order.SerialNumber), order.Date, order.Pos, order.User, order.Customer, order.Ticket.Lines,
                order.Amount, order.Payments);
            document.Pending = order.PendingAmount;
            document.Notes = order.Notes;
            return document;
        }

        public static PrintedDocument From(Cancellation cancellation)
        {
            // Starts from the full ticket document, so lines, totals, payments and pending are all
            // the ticket's. Only the title, date and notes are replaced, plus the user name when
            // the cancellation has a user.
            var document = From(cancellation.Ticket);
            document.Title = "CANCELLATION";
            document.Date = cancellation.Date;
            document.UserName = cancellation.User != null ? cancellation.User.Name : document.UserName;
            document.Notes = cancellation.Reason;
            return document;
        }

        public static PrintedDocument From(Invoice invoice)
        {
            // BasicRefund and StandardRefund invoices get negated quantities and totals on every
            // line of every item. RefundInvoice and CreditNote are titled as refunds but keep
            // their original signs.
            var lines = invoice.Items.SelectMany(i => i.Lines.Select(l => Line(l, invoice.Type == DocumentType.BasicRefund || invoice.Type == DocumentType.StandardRefund)));
            var document = new PrintedDocument
            {
                Title = InvoiceTitle(invoice.Type),
                Number = Convert.ToString(invoice.SerialNumber),
                Date = invoice.CreationDate,
                PosName = invoice.Pos != null ? invoice.Pos.Name : null,
                UserName = invoice.User != null ? invoice.User.Name : null,
                Customer = invoice.Customer,
                Lines = lines.ToArray(),
                Taxes = invoice.Amount.NonZeroTaxes.ToArray(),
                Total = invoice.Amount.Total,
                Payments = invoice.Payments.Select(p => new PrintedPayment(p.Method != null ? p.Method.Name : null, p.PaidAmount)).ToArray(),
                Change = invoice.Payments.Sum(p => p.ChangeAmount),
                Notes = invoice.Notes
            };
            // Pending is the total minus the net amount paid (paid less change), floored at 0.
            // Total 50 with 60 paid and 10 change gives 0; total 50 with 30 paid gives 20.
            document.Pending = Math.Max(document.Total - invoice.Payments.Sum(p => p.PaidAmount - p.ChangeAmount), 0m);
            return document;
        }

        /// <summary>
        /// Any document type not listed here falls through to the plain "INVOICE" title.
        /// </summary>
        private static string InvoiceTitle(DocumentType type)
        {
            switch (type)
            {
                case DocumentType.BasicInvoice:
                    return "SIMPLIFIED INVOICE";
                case DocumentType.BasicRefund:
                    return "SIMPLIFIED REFUND INVOICE";
                case DocumentType.StandardRefund:
                case DocumentType.RefundInvoice:
                case DocumentType.CreditNote:
                    return "REFUND INVOICE";
                default:
                    return "INVOICE";
            }
        }

        private static PrintedDocument Sale(string title, string number, DateTime date, Pos pos, User user, BuyerCustomer customer,
            IEnumerable<TicketLine> lines, DocumentAmount amount, TicketPayments payments)
        {
            // The payments are materialised once, so the payment array and the change sum both
            // read the same list instead of enumerating the payments twice.
            var list = payments.ToList();
            return new PrintedDocument
            {
                Title = title,
                Number = number,
                Date = date,
                PosName = pos != null ? pos.Name : null,
                UserName = user != null ? user.Name : null,
                Customer = customer,
                Lines = lines.Select(l => Line(l, false)).ToArray(),
                Taxes = amount.NonZeroTaxes.ToArray(),
                Total = amount.Total,
                Payments = list.Select(p => new PrintedPayment(p.Method != null ? p.Method.Name : null, p.PaidAmount)).ToArray(),
                Change = list.Sum(p => p.ChangeAmount)
            };
        }

        private static PrintedLine Line(TicketLine line, bool refund)
        {
            var sign = refund ? -1 : 1;
            // The refund sign applies to quantity and total only. Quantity 2 and total 10 become
            // -2 and -10, while the unit price and discount keep their signs.
            return new PrintedLine(line.Product != null ? line.Product.ProductName : null, sign * line.Quantity, line.UnitPrice, sign * line.TotalAmount,
                line.DiscountPercentage);
        }

        // The body of an ESC/POS document for a paper of the given columns, in the template language of the document
        // builder: {path,width:format}, {#if path}…{/if}, {#each path}…{/each}.
        public static string BodyTemplate(int columns)
        {
            // For 42 columns, name is 24, so a priced line takes 5 + 1 + 24 + 12 = 42 characters
            // and a labelled amount takes 30 + 12 = 42. The description width never drops below 8,
            // so on papers narrower than 26 columns a priced line is wider than the paper.
            var name = Math.Max(columns - 18, 8);
            var label = columns - 12;
            var text = new StringBuilder();
            text.AppendLine("<b>{Document.Title}</b>{#if Document.IsCopy} (COPY){/if}");
            text.AppendLine("{Document.Number}  {Document.Date:d}{#if Template.Parameters.ShowTime} {Document.Date:t}{/if}");
            text.AppendLine("{#if Document.Customer}");
            text.AppendLine("{Document.Customer.FiscalName}");
            text.AppendLine("{Document.Customer.Cif}");
            text.AppendLine("{/if}");
            text.AppendLine(new string('-', columns));
            text.AppendLine("{#each Document.Lines}");
            // Gift lines drop the 12-character total and widen the description to columns - 6, so
            // quantity and description alone fill the width. For 42 columns that is 5 + 1 + 36.
            text.AppendLine("{#if HasPrices}{Quantity,5:0.##} {Description,-" + name + "}{Total,12:0.00}{/if}{#if !HasPrices}{Quantity,5:0.##} {Description,-" + (columns - 6) + "}{/if}");
            text.AppendLine("{/each}");
            text.AppendLine(new string('-', columns));
            // Everything up to the matching {/if} is hidden on gift documents: total, tax detail,
            // payments, change and pending.
            text.AppendLine("{#if Document.HasPrices}");
            text.AppendLine("<dh><b>{\"TOTAL\",-" + label + "}{Document.Total,12:0.00}</b></dh>");
            text.AppendLine("{#if Template.Parameters.ShowVatDetail}");
            text.AppendLine("{#each Document.Taxes}");
            // Printed once per non-zero tax, and only when the template's ShowVatDetail parameter
            // is set.
            text.AppendLine("{VatRate,6:0.##%} {Gross,12:0.00} {Tax,10:0.00} {Net,12:0.00}");
            text.AppendLine("{/each}");
            text.AppendLine("{/if}");
            text.AppendLine("{#each Document.Payments}");
            text.AppendLine("{Description,-" + label + "}{Amount,12:0.00}");
            text.AppendLine("{/each}");
            text.AppendLine("{#if Document.Change}{\"CHANGE\",-" + label + "}{Document.Change,12:0.00}{/if}");
            text.AppendLine("{#if Document.Pending}{\"PENDING\",-" + label + "}{Document.Pending,12:0.00}{/if}");
            text.AppendLine("{/if}");
            // Notes sit outside the HasPrices block, so gift documents still show them.
            text.AppendLine("{#if Document.Notes}{Document.Notes}{/if}");
            return text.ToString();
        }
    }

    public class PrintedLine
    {
        public PrintedLine(string description, decimal quantity, decimal unitPrice, decimal total, decimal discountPercentage)
        {
            Description = description;
            Quantity = quantity;
            UnitPrice = unitPrice;
            Total = total;
            DiscountPercentage = discountPercentage;
        }

        public string Description { get; private set; }
        public decimal Quantity { get; private set; }
        public decimal UnitPrice { get; private set; }
        public decimal Total { get; private set; }
        public decimal DiscountPercentage { get; private set; }
        /// <summary>
        /// Starts as true, and only AsGift sets it to false.
        /// </summary>
        public bool HasPrices { get; set; } = true;
    }

    public class PrintedPayment
    {
        public PrintedPayment(string description, decimal amount)
        {
            Description = description;
            Amount = amount;
        }

        public string Description { get; private set; }
        public decimal Amount { get; private set; }
    }
}
