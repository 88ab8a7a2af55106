/*
 * Dibal-specific counter rules for the inherited ScaleCounterValidator hooks, each adding
 * NotificationMessageDTO entries keyed by property name to the supplied messages collection
 * instead of throwing. Counter numbers must be unique and even within 0–98, key tables are not
 * checked, and license usage counts one extra unit per counter on top of its scales.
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
    public class DibalScaleCounterValidator : ScaleCounterValidator
    {
        public DibalScaleCounterValidator(IScaleCounterRepository scaleCounterRepository, ILicenseManager licenseManager)
            : base(scaleCounterRepository, licenseManager)
        {
        }

        protected override void ValidateCounterNumber(ScaleCounterForEditionDTO dto, ICollection<NotificationMessageDTO> messages, IEnumerable<Domain.ScaleSystem.ScaleCounter> scaleCounters)
        {
            // The Id comparison excludes the counter being edited, so re-saving a counter under
            // its own number is not a duplicate.
            if (scaleCounters.Any(n => n.Number == dto.CounterNumber && n.Id != dto.Id))
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "CounterNumber",
                    MessageText = Localize.Text(Msg.MSG_SCALE_COUNTER_NUMBER_MUST_BE_UNIQUE)
                });
                // A duplicate skips the range check, so at most one CounterNumber message comes
                // from this method.
                return;
            }

            // Accepts 0, 2, …, 98; for example 99 fails as odd and 100 fails as above 98.
            if (dto.CounterNumber < 0 || dto.CounterNumber > 98 || dto.CounterNumber % 2 != 0)
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "CounterNumber",
                    MessageText = Localize.Text(Msg.MSG_SCALE_COUNTER_NUMBER_MUST_EVEN_BETWEEN_0_AND_98)
                });
            }
        }

        /// <summary>
        /// Intentionally empty: Dibal counters get no key-table checks.
        /// </summary>
        protected override void ValidateScaleKeys(ScaleCounterForEditionDTO dto, ICollection<NotificationMessageDTO> messages)
        {
        }

        protected override void ValidateScaleCount(ScaleCounterForEditionDTO dto, ICollection<NotificationMessageDTO> messages, IEnumerable<Domain.ScaleSystem.ScaleCounter> scaleCounters, int registeredLicenses)
        {
            // Each counter consumes ScaleCount + 1 licenses, with the edited counter's stored
            // value replaced by the DTO's; e.g. others with 2 and 3 scales give 3 + 4 = 7, plus a
            // DTO with 1 scale gives 9.
            var licensedCounters = scaleCounters.Where(x => x.Id != dto.Id).Sum(x => x.ScaleCount + 1) + (dto.ScaleCount + 1);
            // Only strictly exceeding fails: with 9 licenses the total of 9 above passes, with 8
            // it adds a message.
            if (registeredLicenses < licensedCounters)
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "ScaleCount",
                    MessageText = Localize.Text(Msg.MSG_SCALE_COUNTER_DIBAL_SCALE_COUNT_MUST_NOT_EXCEED_MODULE_LICENSES, registeredLicenses, licensedCounters)
                });
            }
        }
    }
}
