/*
 * Checks a scale counter being edited and gathers every problem as a localized message tied to a
 * property name, instead of stopping at the first one. Validate reads all stored counters once and
 * shares them among the name, number and licence-count checks. The licence total comes from the
 * "ScaleSystem" entry. Subclasses supply the checks for number, scale count and keys, while this
 * class checks the name, category and price list itself. The order of the calls fixes the order of
 * the returned messages.
 */
namespace CALVILIO.POS.Server.ScaleSystem.Impl
{
    using System.Collections.Generic;
    using System.Linq;

    using CALVILIO.POS.Bus.SystemManagement.DTOs;
    using CALVILIO.POS.Common.Localization;
    using CALVILIO.POS.Domain.Repositories;
    using CALVILIO.POS.Domain.ScaleSystem;
    using CALVILIO.POS.Infrastructure.Licensing;

    public abstract class ScaleCounterValidator : IScaleCounterValidator
    {
        private readonly IScaleCounterRepository scaleCounterRepository;
        private readonly ILicenseManager licenseManager;

        public ScaleCounterValidator(IScaleCounterRepository scaleCounterRepository, ILicenseManager licenseManager)
        {
            this.scaleCounterRepository = scaleCounterRepository;
            this.licenseManager = licenseManager;
        }

        /// <summary>
        /// An empty Messages array means the data passed every check.
        /// </summary>
        public NotificationDTO Validate(ScaleCounterForEditionDTO data)
        {
            var messages = new List<NotificationMessageDTO>();
            var scaleCounters = this.scaleCounterRepository.FindAll();

            this.ValidateCounterName(data, messages, scaleCounters);

            this.ValidateCounterNumber(data, messages, scaleCounters);

            this.ValidateScaleCount(data, messages, scaleCounters, this.licenseManager.GetTotalLicenses("ScaleSystem"));

            this.ValidateScaleKeys(data, messages);
            
            this.ValidateCategory(data, messages);

            this.ValidatePriceList(data, messages);

            return new NotificationDTO { Messages = messages.ToArray() };
        }

        /// <summary>
        /// Receives the same counter list that the name check used, so the storage is read once per
        /// validation.
        /// </summary>
        protected abstract void ValidateCounterNumber(
            ScaleCounterForEditionDTO dto, 
            ICollection<NotificationMessageDTO> messages, 
            IEnumerable<ScaleCounter> scaleCounters);

        protected abstract void ValidateScaleKeys(ScaleCounterForEditionDTO dto, ICollection<NotificationMessageDTO> messages);

        /// <summary>
        /// registeredLicenses is the licence manager's total for "ScaleSystem", passed in
        /// unchanged.
        /// </summary>
        protected abstract void ValidateScaleCount(
            ScaleCounterForEditionDTO dto, 
            ICollection<NotificationMessageDTO> messages, 
            IEnumerable<ScaleCounter> saleCounters, 
            int registeredLicenses);

        /// <summary>
        /// A blank or whitespace-only name adds one message and skips the uniqueness check.
        /// </summary>
        private void ValidateCounterName(
            ScaleCounterForEditionDTO dto, 
            ICollection<NotificationMessageDTO> messages, 
            IEnumerable<ScaleCounter> scaleCounters)
        {
            if (string.IsNullOrEmpty(dto.Name.Trim()))
            {
                messages.Add(new NotificationMessageDTO
                                 {
                                     PropertyName = "Name",
                                     MessageText = Localize.Text(Res.Msg.MSG_SCALE_COUNTER_NAME_CANNOT_BE_EMPTY)
                                 });

                return;
            }

            // Stored names are compared exactly and case-sensitively against the trimmed input.
            // The record with the same Id is skipped, so re-saving a counter under its own name is
            // allowed, while a second counter named "Meat" clashes with the existing one.
            if (scaleCounters.Any(n => n.Name == dto.Name.Trim() && !(n.Id == dto.Id)))
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "Name",
                    MessageText = Localize.Text(Res.Msg.MSG_SCALE_COUNTER_NAME_MUST_BE_UNIQUE, dto.Name.Trim())
                });
            }
        }

        /// <summary>
        /// A missing price list and one with Id 0 are both treated as not set.
        /// </summary>
        private void ValidatePriceList(ScaleCounterForEditionDTO dto, ICollection<NotificationMessageDTO> messages)
        {
            if (dto.PriceList == null || dto.PriceList.Id == 0)
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "PriceList",
                    MessageText = Localize.Text(Res.Msg.MSG_SCALE_COUNTER_PRICE_LIST_IS_NOT_ESTABLISHED)
                });
            }
        }

        /// <summary>
        /// A missing category and one with Id 0 are both treated as not set.
        /// </summary>
        private void ValidateCategory(ScaleCounterForEditionDTO dto, ICollection<NotificationMessageDTO> messages)
        {
            if (dto.Category == null || dto.Category.Id == 0)
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "Category",
                    MessageText = Localize.Text(Res.Msg.MSG_SCALE_COUNTER_CATEGORY_IS_NOT_ESTABLISHED)
                });
            }
        }
    }
}
