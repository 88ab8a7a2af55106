/*
 * Accumulates a localized plain-text export report in one StringBuilder. It holds a start line and
 * a blank line, then for each counter a record-count line, a tab-indented error count when
 * products had invalid PLUs and one tab-indented line naming each such product, followed by a
 * blank line. A completion or failure line comes last. Generate returns the text built so far and
 * can be called at any time, since nothing clears the builder.
 */
using System.Text;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.ScaleSystem;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.Common.Extensions;

namespace CALVILIO.POS.Server.ScaleSystem
{
    public class SummaryGeneratorBuilder
    {
        private readonly StringBuilder builder;

        public SummaryGeneratorBuilder()
        {
            builder = new StringBuilder();
        }
        
        public void ScaleCounterGenerated(ScaleCounter scaleCounter, int generatedProducts, IEnumerable<Product> recordsWithInvalidPlu)
        {
            builder.AppendLine(Localize.Text(Res.Msg.MSG_SCALE_COUNTER_RECORDS_GENERATED, scaleCounter.Name, generatedProducts));
            
            // The sequence is enumerated twice, once to count and once to list names. For example,
            // two invalid products give the count line plus two name lines.
            int invalidRecords = recordsWithInvalidPlu.Count();
            if (invalidRecords > 0)
                builder.AppendLine("\t" + Localize.Text(Res.Msg.MSG_SCALE_COUNTER_RECORDS_WITH_ERRORS, invalidRecords));
           
            recordsWithInvalidPlu.Each(p =>
                builder.AppendLine("\t" + Localize.Text(Res.Msg.MSG_SCALE_COUNTER_RECORD_PRODUCT_WITH_INVALID_PLU, p.Name)));
            builder.AppendLine();
        }

        public void ProcessStarted()
        {
            builder.AppendLine(Localize.Text(Res.Msg.MSG_EXPORT_SCALE_RECORDS_STARTED)).AppendLine();
        }

        public void ProcessCompleted()
        {
            builder.AppendLine(Localize.Text(Res.Msg.MSG_EXPORT_SCALE_RECORDS_COMPLETED));
        }

        public void ProcessFailed(string error)
        {
            builder.AppendLine(Localize.Text(Res.Msg.MSG_EXPORT_SCALE_RECORDS_FAILED, error));
        }

        /// <summary>
        /// Returns everything appended so far without clearing it, so repeated calls repeat earlier
        /// text.
        /// </summary>
        public string Generate()
        {
            return builder.ToString();
        }
    }
}
