/*
 * Writes an edited ten-slot VAT collection back onto the stored VAT entries and registers an
 * UPDATE_VAT audit event listing all of them after the change.
 */
using System.Collections.Generic;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Vat
{
    public class SaveVatHandler : AutoCommitMessageHandler<SaveVatRequest>
    {
        private readonly IVatRepository repository;
        private readonly IAuditEventDAO auditory;

        public SaveVatHandler(IVatRepository repository, IAuditEventDAO auditory)
        {
            this.repository = repository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(SaveVatRequest message)
        {
            IEnumerable<CALVILIO.POS.Domain.Accounting.Vat> vats = UpdateVats(message.Data);
            auditory.Register(Audit.Event(AuditEventType.UPDATE_VAT, message)
                .Text(Res.Msg.MSG_VATS_SAVED)
                .Details(Audit.Details(vats)));
            return new SaveVatResponse();
        }

        /// <summary>
        /// Slots are matched to entries by position in FindAll's result, Vat1 to index 0 through
        /// Vat10 to index 9, the same order EditVatHandler used to fill them; fewer than ten stored
        /// entries makes the indexing throw partway through. No repository save is called here; the
        /// values are set on the loaded entities themselves.
        /// </summary>
        private IEnumerable<CALVILIO.POS.Domain.Accounting.Vat> UpdateVats(VatCollectionDTO dto)
        {
            var vats = repository.FindAll();
            UpdateVat(vats[0], dto.Vat1);
            UpdateVat(vats[1], dto.Vat2);
            UpdateVat(vats[2], dto.Vat3);
            UpdateVat(vats[3], dto.Vat4);
            UpdateVat(vats[4], dto.Vat5);
            UpdateVat(vats[5], dto.Vat6);
            UpdateVat(vats[6], dto.Vat7);
            UpdateVat(vats[7], dto.Vat8);
            UpdateVat(vats[8], dto.Vat9);
            UpdateVat(vats[9], dto.Vat10);
            return vats;
        }

        /// <summary>
        /// Only the name is trimmed; the percentages and Enabled flag are copied as they arrive.
        /// </summary>
        private static void UpdateVat(CALVILIO.POS.Domain.Accounting.Vat vat, VatDTO vatDTO)
        {
            vat.Name = vatDTO.Name.Trim();
            vat.VatPercentage = vatDTO.VatPercentage;
            vat.Enabled = vatDTO.Enabled;
            vat.SurchargePercentage = vatDTO.SurchargePercentage;
        }
    }
}
