/*
 * Gathers the domain's service, DAO and factory contracts together with a few small
 * implementations. DocumentPrintDataFactory turns an invoice and a template into print data, and
 * chooses the richer InvoicePrintData when the template is ESC/POS. TicketFactory creates tickets
 * on Pos.Null, and NullZapperService returns at once from both of its calls. PrintingServiceBase
 * chains three collaborators: IDocumentBuilder fills template text read from disk for a language
 * and data source, IDocumentConverter turns that text into bytes, and IPrinter sends the bytes to
 * a named printer.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Printing.Data;
using CALVILIO.POS.Domain.Printing.Tickets;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;

namespace CALVILIO.POS.Domain.Services
{
    public interface ICostPriceCalculator
    {
        decimal GetUpdatedCostPrice(Product product);
        decimal GetPrecomputedCostPrice(int productId);
    }

    public interface IEmailSender
    {
        void Send(MailMessage message);
    }

    public interface ITicketPrintJobExecutor
    {
        PrintJob CreateJob(PrintTemplate template, string printerName, DocumentPrintData data, int copies);
    }

    public interface IMovementDAO
    {
        decimal GetStockInSaleUnitFor(int warehouseId, int productId, int sizeId, int colorId, DateTime date);
    }

    public interface IPriceListSchedulerDAO
    {
        PriceListScheduler Load();
        void Save(PriceListScheduler scheduler);
    }

    public interface ICouponSettingsDAO
    {
        IEnumerable<int> GetCouponProductIds();
        void SetCouponProducts(int[] productIds);
    }

    public interface ISystemSettingsDAO
    {
        SystemSettings Get();
        SystemSettings Load();
    }

    public interface ICashTransactionPrintingService
    {
        string GetCashTransactionPrintPreview(CashTransaction transaction);
        void PrintCashTransaction(CashTransaction transaction, string printerName);
    }

    public interface ITrainingSessionService
    {
        void CloseSession(Pos pos, bool print);
        TrainingSessionReport BuildReport(Pos pos);
    }

    public interface IZapperService
    {
        void SendPayments();
        void UpdatePayments();
    }

    public interface IZapperControlService
    {
        void ValidateAccountStatus();
    }
}

namespace CALVILIO.POS.Domain.Services.Impl
{
    /// <summary>
    /// Both methods return without doing anything, so any IZapperService consumer can run with no
    /// payments sent or updated.
    /// </summary>
    public class NullZapperService : IZapperService
    {
        public void SendPayments()
        {
        }

        public void UpdatePayments()
        {
        }
    }
}

namespace CALVILIO.POS.Domain.Factories
{
    public interface ITicketFactory
    {
        Ticket CreateFor(DateTime businessDay, User user, PriceList priceList);
    }

    public interface IDocumentPrintDataFactory
    {
        DocumentPrintData CreateFor(Invoice invoice, PrintTemplate template, bool printingTestPage);
    }

    public interface IMajorGroupInTicketPrintDataFactory
    {
        MajorGroupInTicketPrintData[] CreateFor(Invoice invoice);
    }

    public interface IPrintJobFactory
    {
        /// <summary>
        /// The Pos overloads take a point of sale, whereas the string overload receives its printer
        /// name and template directly. Only invoices have a copy flag and a separate gift job.
        /// </summary>
        PrintJob CreatePrintJob(Pos pos, Ticket ticket);
        PrintJob CreatePrintJob(Pos pos, DeliveryNote deliveryNote);
        PrintJob CreatePrintJob(Pos pos, SalesOrder salesOrder);
        PrintJob CreatePrintJob(Pos pos, Cancellation cancellation);
        PrintJob CreatePrintJob(Pos pos, Invoice invoice, bool isCopy);
        PrintJob CreatePrintJob(string printerName, PrintTemplate template, Invoice invoice);
        PrintJob CreatePrintGiftJob(Pos pos, Invoice invoice);
    }

    public abstract class DocumentPrintDataFactory : IDocumentPrintDataFactory
    {
        /// <summary>
        /// All five collaborators are taken once here and exposed as protected properties with
        /// private setters, so subclasses can read them but not replace them.
        /// </summary>
        protected DocumentPrintDataFactory(IMajorGroupInTicketPrintDataFactory majorGroupFactory, ICompanyRepository companyRepository,
            IProductRepository productRepository, IZapperService zapperService, ISerieRepository serieRepository)
        {
            MajorGroupFactory = majorGroupFactory;
            CompanyRepository = companyRepository;
            ProductRepository = productRepository;
            ZapperService = zapperService;
            SerieRepository = serieRepository;
        }

        protected IMajorGroupInTicketPrintDataFactory MajorGroupFactory { get; private set; }
        protected ICompanyRepository CompanyRepository { get; private set; }
        protected IProductRepository ProductRepository { get; private set; }
        protected IZapperService ZapperService { get; private set; }
        protected ISerieRepository SerieRepository { get; private set; }

        /// <summary>
        /// Virtual, so a derived factory can override how the template type is chosen.
        /// </summary>
        public virtual DocumentPrintData CreateFor(Invoice invoice, PrintTemplate template, bool printingTestPage)
        {
            // The cast decides the path. An EscPosTemplate gets InvoicePrintData, which also
            // receives the invoice's major-group data, the company record, a fixed false and an
            // identity function. Any other template, null included, gets a plain
            // DocumentPrintData.
            var escPos = template as EscPosTemplate;
            if (escPos != null)
                return new InvoicePrintData(invoice, escPos, printingTestPage, MajorGroupFactory.CreateFor(invoice),
                    CompanyRepository.Get(), false, x => x);
            return new DocumentPrintData(invoice, template, printingTestPage);
        }
    }
}

namespace CALVILIO.POS.Domain.Factories.Impl
{
    public class TicketFactory : Factories.ITicketFactory
    {
        public Ticket CreateFor(DateTime businessDay, User user, PriceList priceList)
        {
            // Every ticket built here starts on Pos.Null, with the given user, business day and
            // price list.
            return new Ticket(Pos.Null, user, businessDay, priceList);
        }
    }
}

namespace CALVILIO.POS.Domain.Infrastructure
{
    public class DocumentDataSource
    {
        /// <summary>
        /// Chains with a null name, so an unnamed source is one whose Name is null.
        /// </summary>
        public DocumentDataSource(object data)
            : this(null, data)
        {
        }

        public DocumentDataSource(string name, object data)
        {
            Name = name;
            Data = data;
        }

        public string Name { get; private set; }
        public object Data { get; private set; }
    }

    public interface ICashdrawerService
    {
        void Open(string printerName);
    }

    public interface IDocumentBuilder
    {
        string BuildFromContent(string content, string languageCode, DocumentDataSource dataSource);
    }

    public interface IDocumentConverter
    {
        byte[] Convert(string document);
    }

    public interface IPrinter
    {
        void Print(string printerName, byte[] document);
    }
}

namespace CALVILIO.POS.Domain.Services.Impl
{
    using CALVILIO.POS.Domain.Infrastructure;

    public abstract class PrintingServiceBase
    {
        /// <summary>
        /// All three are set once by the constructor, and PrintFromTemplateFile is the only code
        /// here that uses them.
        /// </summary>
        private readonly IDocumentBuilder builder;
        private readonly IDocumentConverter converter;
        private readonly IPrinter printer;

        protected PrintingServiceBase(IDocumentBuilder builder, IDocumentConverter converter, IPrinter printer)
        {
            this.builder = builder;
            this.converter = converter;
            this.printer = printer;
        }

        // The caller (EscPosReportPrintingService) passes the template first and the printer second; a template named
        // without a folder is a file shipped next to the program.
        protected void PrintFromTemplateFile(string templateFile, string printerName, string languageCode, DocumentDataSource dataSource)
        {
            // Path.Combine returns templateFile unchanged when it is a rooted path, so an absolute
            // path bypasses the base directory. A missing file makes ReadAllText throw before
            // anything reaches the printer.
            var content = System.IO.File.ReadAllText(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, templateFile));
            // The steps run in order: the builder fills the template text, the converter turns the
            // result into bytes, and only then does the printer receive them.
            printer.Print(printerName, converter.Convert(builder.BuildFromContent(content, languageCode, dataSource)));
        }
    }
}
