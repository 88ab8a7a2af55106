/*
 * Declares a scale data exporter: Init takes a working folder, and exports write counters to a
 * given folder, either everything or only barcodes.
 */
using System.Collections.Generic;
using CALVILIO.POS.Domain.ScaleSystem;

namespace CALVILIO.POS.Server.ScaleSystem {
    public interface IScaleSystemDataExporter {
        void Init(string workingFolder);

        string ExportAll(IEnumerable<ScaleCounter> counters, string folder);

        void ExportOnlyBarcodes(IEnumerable<ScaleCounter> counters, string folder);
    }
}
