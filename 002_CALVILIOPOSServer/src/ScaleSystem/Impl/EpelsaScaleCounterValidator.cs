/*
 * Epelsa-specific counter rules for the inherited ScaleCounterValidator hooks, appending
 * NotificationMessageDTO entries to the supplied collection rather than throwing. Counter numbers
 * must be unique and within 1–9, key tables need positive tables, rows and columns with at most
 * 999 keys, and license usage is the plain sum of scale counts. Checks within a hook are
 * independent, so one DTO can collect several messages.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Infrastructure.Licensing;

namespace CALVILIO.POS.Server.ScaleSystem.Impl
{
    public class EpelsaScaleCounterValidator : ScaleCounterValidator
    {
        public EpelsaScaleCounterValidator(IScaleCounterRepository scaleCounterRepository, ILicenseManager licenseManager)
            : base(scaleCounterRepository, licenseManager)
        {
        }

        protected override void ValidateCounterNumber(ScaleCounterForEditionDTO dto, ICollection<NotificationMessageDTO> messages, IEnumerable<Domain.ScaleSystem.ScaleCounter> scaleCounters)
        {
            // The edited counter is skipped by Id, so keeping its own number is allowed.
            if(scaleCounters.Any(n => n.Number == dto.CounterNumber && n.Id != dto.Id))
            {
                messages.Add(new NotificationMessageDTO
                    {
                        PropertyName = "CounterNumber",
                        MessageText = Localize.Text(Msg.MSG_SCALE_COUNTER_NUMBER_MUST_BE_UNIQUE)
                    });
                // Returning here suppresses the range message for a duplicate number.
                return;
            }

            // 0 and negatives fail as well as 10 and above.
            if (dto.CounterNumber <= 0 || dto.CounterNumber > 9)
            {
                messages.Add(new NotificationMessageDTO
                    {
                        PropertyName = "CounterNumber",
                        MessageText = Localize.Text(Msg.MSG_SCALE_COUNTER_NUMBER_MUST_BE_BETWEEN_1_AND_9)
                    });
            }
        }

        protected override void ValidateScaleKeys(ScaleCounterForEditionDTO dto, ICollection<NotificationMessageDTO> messages)
        {
            if(dto.KeyTables <= 0)
            {
                messages.Add(new NotificationMessageDTO
                    {
                        PropertyName = "KeyTables",
                        MessageText = Localize.Text(Msg.MSG_SCALE_COUNTER_KEY_TABLES_MUST_GREATER_THAN_ZERO)
                    });
            }

            if(dto.KeyTableColumns <= 0)
            {
                messages.Add(new NotificationMessageDTO
                    {
                        PropertyName = "KeyTableColumns",
                        MessageText = Localize.Text(Msg.MSG_SCALE_COUNTER_KEY_TABLE_COLUMNS_MUST_GREATER_THAN_ZERO)
                    });
            }

            if (dto.KeyTableRows <= 0)
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "KeyTableRows",
                    MessageText = Localize.Text(Msg.MSG_SCALE_COUNTER_KEY_TABLE_ROWS_MUST_GREATER_THAN_ZERO)
                });
            }

            // Zero or negative sizes fall only under the earlier checks, since their product never
            // exceeds 999; e.g. 40 columns × 25 rows = 1000 fails.
            if (dto.KeyTableColumns*dto.KeyTableRows > 999)
            {
                // The same text is added once for each dimension so both fields are flagged.
                messages.Add(new NotificationMessageDTO
                    {
                        PropertyName = "KeyTableColumns",
                        MessageText = Localize.Text(Msg.MSG_SCALE_COUNTER_KEY_TABLE_KEYS_MUST_BE_BETWEEN_1_AND_999)
                    });
                messages.Add(new NotificationMessageDTO
                    {
                        PropertyName = "KeyTableRows",
                        MessageText = Localize.Text(Msg.MSG_SCALE_COUNTER_KEY_TABLE_KEYS_MUST_BE_BETWEEN_1_AND_999)
                    });
            }
        }

        protected override void ValidateScaleCount(ScaleCounterForEditionDTO dto, ICollection<NotificationMessageDTO> messages, IEnumerable<Domain.ScaleSystem.ScaleCounter> scaleCounters, int registeredLicenses)
        {
            // Unlike Dibal there is no per-counter extra; e.g. others with 3 and 4 scales plus a
            // DTO with 5 give 12, which fails against 10 licenses.
            var licensedCounters = scaleCounters.Where(x => x.Id != dto.Id).Sum(x => x.ScaleCount) + dto.ScaleCount;
            if(registeredLicenses < licensedCounters)
            {
                messages.Add(new NotificationMessageDTO
                    {
                        PropertyName = "ScaleCount",
                        MessageText = Localize.Text(Msg.MSG_SCALE_COUNTER_SCALE_COUNT_MUST_NOT_EXCEED_MODULE_LICENSES, registeredLicenses, licensedCounters)
                    });
            }
            // Runs even after a license message, so a DTO with 12 scales can receive both
            // ScaleCount messages.
            if (dto.ScaleCount <= 0 || dto.ScaleCount > 9)
            {
                messages.Add(new NotificationMessageDTO
                    {
                        PropertyName = "ScaleCount",
                        MessageText = Localize.Text(Msg.MSG_SCALE_COUNTER_SCALE_COUNT_MUST_BE_BETWEEN_1_AND_9)
                    });
            }
        }
    }
}
