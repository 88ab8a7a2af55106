/*
 * Builds the SessionDTO for a user logged in at a POS. It merges the POS's print and behaviour
 * options, the user's identity, training flag and permissions, the given invoice profile and
 * language code, and the module switches from the persisted server settings.
 */
using System.Linq;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Services.Impl {
    public class SessionDTOFactory : ISessionDTOFactory {
        private readonly IObjectPersister<ServerSettings> persister;

        public SessionDTOFactory(IObjectPersister<ServerSettings> persister) {
            this.persister = persister;
        }

        public SessionDTO Create(Pos pos, User user, InvoiceProfile invoiceProfile, string defaultLanguageCode) {
            // Settings are loaded on every call, so each new session sees the module switches as
            // currently persisted, not as they were when the factory was created.
            ServerSettings settings = persister.Load();
            // pos, user and user.Profile are dereferenced directly, so a null for any of them
            // throws NullReferenceException. The permissions are enumerated once into an array, so
            // the DTO carries a fixed list.
            return new SessionDTO {
                PosId = pos.Id,
                PosName = pos.Name,
                UserId = user.Id,
                UserPassword = user.Password,
                UserName = user.Name,
                IsTrainingMode = user.IsTrainee,
                Permissions = user.Profile.GetPermissions().ToArray(),
                TicketWhenPrint = pos.BasicInvoiceOptions.WhenPrint,
                InvoiceWhenPrint = pos.StandardInvoiceOptions.WhenPrint,
                DeliveryNoteWhenPrint = pos.DeliveryNoteOptions.WhenPrint,
                AllowCashTransactions = pos.AllowCashTransactions,
                ShowLastSaleInLoginView = pos.ShowLastSaleInLoginView,
                InvoiceProfile = invoiceProfile,
                AfterCloseTicketAction = pos.AfterCloseTicketAction,
                MakeBalanceOnCloseDay = pos.MakeBalanceOnCloseDay,
                EnableStockModule = settings.EnableStockModule,
                EnableEmailingModule = settings.EnableEmailingModule,
                EnablePriceListSchedulerModule = settings.EnablePriceListSchedulerModule,
                EnableCctvModule = settings.EnableCctvModule,
                EnableScaleSystemModule = settings.EnableScaleSystemModule,
                EnableSizingAndColorModule = settings.EnableSizingAndColorsModule,
                EnableTraceabilityModule = settings.EnableTraceabilityModule,
                SearchMode = pos.SearchMode,
                EnableZapperModule = settings.EnableZapperModule,
                LanguageCode = defaultLanguageCode
            };
        }
    }
}
