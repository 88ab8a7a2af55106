/*
 * Prints the delivery notes logbook sent in the request on the printer named in the requesting
 * point of sale's delivery note options.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
	public class PrintDeliveryNotesReportHandler : AbstractMessageHandler<PrintDeliveryNotesReportRequest>
	{
		private readonly IEscPosReportPrintingService service;
		private readonly IPosRepository repository;

		public PrintDeliveryNotesReportHandler(IEscPosReportPrintingService service, IPosRepository repository)
		{
			this.service = service;
			this.repository = repository;
		}

		/// <summary>
		/// Overrides Handle rather than Process and opens its own transaction on the current unit
		/// of work. Commit runs only after printing returns, so an exception from the print service
		/// leaves the transaction uncommitted when it is disposed.
		/// </summary>
		public override AbstractMessage Handle(PrintDeliveryNotesReportRequest message)
		{
			using (var transaction = UnitOfWork.Current.BeginTransaction())
			{
				var pos = repository.FindById(message.PosId);

				service.PrintDeliveryNotesLogBook(new DeliveryNotesReportPrintData(message.DeliveryNotes, message.Summary), pos.DeliveryNoteOptions.PrinterName);

				transaction.Commit();
			}

			return new PrintDeliveryNotesReportResponse();
		}
	}
}
