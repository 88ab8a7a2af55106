/*
 * Records a cash movement into or out of a POS's drawer, then may print a receipt and open the
 * drawer. Handle builds a CashTransaction from the request and registers it only if the POS's
 * current amount plus the signed amount stays at zero or above. A refused movement still commits
 * and returns Registered false. Registration saves, flushes, registers and audits, and printing
 * with its audit follows only for registered requests that ask for a receipt. The drawer is opened
 * after the commit, outside the transaction.
 */
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Cashdrawer
{
    public class RegisterCashTransactionHandler : AbstractMessageHandler<Bus.Sales.Cashdrawer.Messages.RegisterCashTransactionRequest>
    {
        private readonly CALVILIO.POS.Domain.Repositories.IPosRepository posRepository;
        private readonly CALVILIO.POS.Domain.Repositories.IUserRepository userRepository;
        private readonly CALVILIO.POS.Domain.Repositories.ICashTransactionRepository cashTransactionRepository;
        private readonly CALVILIO.POS.Domain.Services.ICashTransactionPrintingService printingService;
        private readonly CALVILIO.POS.Domain.Infrastructure.ICashdrawerService cashdrawer;
        private readonly CALVILIO.POS.Server.Services.IAuditEventDAO auditory;
        /// <summary>
        /// Used only to read the OpenCashDrawer flag of the payment method with id 1.
        /// </summary>
        private readonly CALVILIO.POS.Domain.Repositories.IPaymentMethodRepository paymentMethodRepository;

        public RegisterCashTransactionHandler(CALVILIO.POS.Domain.Repositories.IPosRepository posRepository, CALVILIO.POS.Domain.Repositories.IUserRepository userRepository, CALVILIO.POS.Domain.Repositories.ICashTransactionRepository cashTransactionRepository, CALVILIO.POS.Domain.Infrastructure.ICashdrawerService cashdrawer, CALVILIO.POS.Server.Services.IAuditEventDAO auditory, CALVILIO.POS.Domain.Services.ICashTransactionPrintingService printingService, CALVILIO.POS.Domain.Repositories.IPaymentMethodRepository paymentMethodRepository)
        {
            this.posRepository = posRepository;
            this.printingService = printingService;
            this.paymentMethodRepository = paymentMethodRepository;
            this.userRepository = userRepository;
            this.cashTransactionRepository = cashTransactionRepository;
            this.cashdrawer = cashdrawer;
            this.auditory = auditory;
        }

        public override CALVILIO.POS.Bus.Common.Messages.AbstractMessage Handle(CALVILIO.POS.Bus.Sales.Cashdrawer.Messages.RegisterCashTransactionRequest message)
        {
            Domain.Accounting.CashTransaction cashTransaction;
            var response = new Bus.Sales.Cashdrawer.Messages.RegisterCashTransactionResponse();

            using (var tx = Stack.Persistence.UnitOfWork.Current.BeginTransaction())
            {
                cashTransaction = CreateCashTransaction(message);

                // Negative amounts take cash out: with CurrentAmount 50, an amount of -80 gives
                // -30 and is refused, while -50 gives 0 and is accepted.
                if (cashTransaction.Pos.CurrentAmount + cashTransaction.Amount >= 0)
                {
                    // Saving and flushing come before Register, so the row has been written within
                    // the transaction by the time Register and the audit run.
                    cashTransactionRepository.Save(cashTransaction);
                    Flush();

                    cashTransaction.Register();
                    AuditOutputCashOperationRegistered(message, cashTransaction);
                    response.Registered = true;
                }

                // Checking Registered keeps a refused movement from printing a receipt even when
                // one was requested.
                if (message.PrintReceipt && response.Registered)
                {
                    printingService.PrintCashTransaction(cashTransaction, cashTransaction.Pos.BasicInvoiceOptions.PrinterName);
                    AuditCashTransactionPrinted(message, cashTransaction);
                }

                tx.Commit();
            }

            // The drawer opens only after the commit, so an exception from the commit leaves it
            // closed.
            if (ShouldOpenCashdrawer(response.Registered, cashTransaction.Pos))
            {
                cashdrawer.Open(cashTransaction.Pos.BasicInvoiceOptions.PrinterName);
            }

            return response;
        }

        /// <summary>
        /// True only when the movement was registered, the POS does not use cash control, and the
        /// payment method with id 1 has OpenCashDrawer set; that payment method is fetched even
        /// when the first two conditions already fail.
        /// </summary>
        private bool ShouldOpenCashdrawer(bool transactionIsRegistered, Domain.Restaurant.Pos pos)
        {
            var posUsesCashControl = pos.UseCashControl;
            var paymentMethod = paymentMethodRepository.FindById(1);
            return transactionIsRegistered && (!posUsesCashControl && paymentMethod.OpenCashDrawer);
        }

        /// <summary>
        /// Pushes the current session's pending changes to the database; being virtual, a subclass
        /// can replace it.
        /// </summary>
        protected virtual void Flush()
        {
            Stack.Persistence.UnitOfWork.CurrentSession.Flush();
        }

        /// <summary>
        /// Audits the print with the transaction's text and, as details, a preview from the
        /// printing service, which is built again here after printing.
        /// </summary>
        private void AuditCashTransactionPrinted(CALVILIO.POS.Bus.Sales.Cashdrawer.Messages.RegisterCashTransactionRequest message, Domain.Accounting.CashTransaction transaction)
        {
            auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.CASHTRANSACTION_PRINTED, message)
                .Text(CALVILIO.POS.Common.Localization.Res.Msg.MSG_CASH_TRANSACTION_PRINTED, Audit.String(transaction))
                .Details(printingService.GetCashTransactionPrintPreview(transaction)));
        }

        private void AuditOutputCashOperationRegistered(Bus.Sales.Cashdrawer.Messages.RegisterCashTransactionRequest message, Domain.Accounting.CashTransaction transaction)
        {
            // A zero amount is logged as input, since only strictly negative amounts count as
            // output.
            if (transaction.Amount < 0)
            {
                auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.OUTPUT_CASH_TRANSACTION_REGISTERED, message)
                    .Text(CALVILIO.POS.Common.Localization.Res.Msg.MSG_OUTPUT_TRANSACTION_REGISTERED, Audit.String(transaction.Pos), Audit.String(transaction)));
            }
            else
            {
                auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.INPUT_CASH_TRANSACTION_REGISTERED, message)
                    .Text(CALVILIO.POS.Common.Localization.Res.Msg.MSG_INPUT_TRANSACTION_REGISTERED, Audit.String(transaction.Pos), Audit.String(transaction)));
            }
        }

        private Domain.Accounting.CashTransaction CreateCashTransaction(Bus.Sales.Cashdrawer.Messages.RegisterCashTransactionRequest message)
        {
            var pos = posRepository.FindById(message.PosId);
            var user = userRepository.FindById(message.UserId);
            // The business day comes from the POS and the timestamp from SystemTime.Now, not from
            // the request.
            var transaction = new Domain.Accounting.CashTransaction(pos.BusinessDay.Value, CALVILIO.Common.System.SystemTime.Now(), message.Provider, message.Description, message.Amount, user, pos);

            return transaction;
        }
    }
}
