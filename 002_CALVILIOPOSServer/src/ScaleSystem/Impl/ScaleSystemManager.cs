/*
 * Runs the scale system in the background with two timers working on a folder taken from server
 * settings. The ticket timer parses each file the matcher recognises as a ticket file, line by
 * line. The parsed items are stored in one transaction per file, and the file is deleted after the
 * commit. The maintenance timer rewrites the barcode file, deletes old maintenance files and makes
 * sure the external exporter process runs. Nothing happens until Start enables the timers, and
 * Stop disables them again.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

using CALVILIO.Common.Extensions;
using CALVILIO.POS.Common;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.ScaleSystem;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.Stack.Persistence;
using CALVILIO.Common.System;
using log4net;

namespace CALVILIO.POS.Server.ScaleSystem.Impl
{
    public class ScaleSystemManager : IScaleSystemManager
    {
        private readonly IScaleSystemServiceController controller;
        private readonly IScaleSystemDataExporter exporter;
        private readonly IScaleCounterRepository repository;
        private readonly IScaleSaleItemRepository itemsRepository;
        private readonly IScaleSaleItemParser scaleSaleItemParser;
        private readonly IScaleFileMatcher fileMatcher;
        /// <summary>
        /// Both timers are created disabled (due time -1) and only run after Start calls Change.
        /// </summary>
        private readonly Timer maintenanceTimer;
        private readonly Timer readTicketsTimer;
        private readonly ILog log;
        private readonly string workingFolder;

        public ScaleSystemManager(IScaleSystemServiceController controller, IScaleSystemDataExporter exporter, ILog log, 
            IScaleCounterRepository repository, IObjectPersister<ServerSettings> settingsStore, 
            IScaleSaleItemRepository itemsRepository, IScaleSaleItemParser scaleSaleItemParser,
            IScaleFileMatcher fileMatcher)
        {
            this.controller = controller;
            this.itemsRepository = itemsRepository;
            this.scaleSaleItemParser = scaleSaleItemParser;
            this.fileMatcher = fileMatcher;
            this.repository = repository;
            this.log = log;
            this.exporter = exporter;
            maintenanceTimer = new Timer(ExecuteMaintenance, null, -1, -1);
            readTicketsTimer = new Timer(ReadTickets, null, -1, -1);
            // The folder is read once at construction, so a later settings change needs a new
            // manager instance.
            workingFolder = settingsStore.Load().ScaleSystemWorkingFolder;
        }

        private void ReadTickets(object state)
        {
            log.Debug("Importando tickets de balanzas...");
            // System.Threading.Timer callbacks run on pool threads and do not wait for each other.
            // A pass longer than the 15-second period can overlap with the next one.
            var files = Directory.GetFiles(workingFolder, "*.*").Select(x => new FileInfo(x)).Where(x => fileMatcher.IsTicketFile(x.Name));
            foreach (var file in files)
                ParseFile(file.FullName);
        }

        private void ParseFile(string fileFullName)
        {
            log.DebugFormat("Parseando el fichero de ticket de balanza {0}", fileFullName);
            using (IUnitOfWork uof = UnitOfWork.Start())
            using (var tr = UnitOfWork.CurrentSession.BeginTransaction())
            {
                try
                {
                    var allLines = File.ReadAllLines(fileFullName);

                    // Short and canceled lines parse to null and are skipped. An exception on any
                    // line aborts the whole file, and nothing from that file is stored.
                    var items = allLines.Select(x => scaleSaleItemParser.Parse(x)).Where(x => x != null).ToArray();
                    itemsRepository.UpdateSale(items);
                    tr.Commit();
                    // Deleting only after a successful commit means a failed file stays in the
                    // folder, is logged by the catch, and is retried on the next tick.
                    File.Delete(fileFullName);
                    log.Debug(string.Format("Importadas {0} líneas", items.Count()));
                }
                catch (Exception ex)
                {
                    log.Error("No se han podido importar los tickets de balanza.", ex);
                }
            }
        }

        private void ExecuteMaintenance(object state)
        {
            // Exporting barcodes, deleting old files and launching the exporter share one unit of
            // work. The transaction commits only if all three return normally, because this method
            // has no catch.
            using (var uof = UnitOfWork.Start())
            using (var tr = UnitOfWork.CurrentSession.BeginTransaction())
            {
                ExportBarcodes(workingFolder);
                DeleteOldTickets(workingFolder);
                controller.LaunchExportProcess();
                tr.Commit();
            }
        }

        private void ExportBarcodes(string workingFolder)
        {
            log.Debug("Exportando códigos de barras al sistema de balanzas...");
            exporter.ExportOnlyBarcodes(repository.FindAll(), workingFolder);
            log.Debug("Exportados códigos de barras.");
        }

        private void DeleteOldTickets(string workingFolder)
        {
            log.Debug("Borrando tickets de balanzas...");
            DateTime now = SystemTime.Now();
            // A file counts as old at 6 hours since its last write. For example, one written 5 h
            // 59 min ago is kept and one written 6 h ago is deleted.
            var files = Directory.GetFiles(workingFolder, "*.*").Select(x => new FileInfo(x)).Where(x => fileMatcher.IsMaintenanceFile(x.Name)).Where(x => now.Subtract(x.LastWriteTime).TotalHours >= 6d).ToArray();
            files.Each(x => x.Delete());
            log.Debug(string.Format("Borrados {0} tickets : {1}", files.Length, string.Join(", ", files.Select(x => x.Name).ToArray())));
        }

        public void Start()
        {
            exporter.Init(workingFolder);
            controller.LaunchExportProcess();
            // The first maintenance runs 180 seconds after Start and then every 3 hours. The first
            // ticket read runs after 15 seconds and then every 15 seconds.
            maintenanceTimer.Change(TimeSpan.FromSeconds(180d), TimeSpan.FromHours(3d));
            readTicketsTimer.Change(TimeSpan.FromSeconds(15d), TimeSpan.FromSeconds(15d));
        }

        public void Stop()
        {
            // This only stops future ticks. A callback already running finishes, and the timers
            // are not disposed.
            maintenanceTimer.Change(Timeout.Infinite, Timeout.Infinite);
            readTicketsTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }
    }
}
