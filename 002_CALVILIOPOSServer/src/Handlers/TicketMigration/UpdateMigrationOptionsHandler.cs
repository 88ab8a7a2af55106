/*
 * Recomputes migration options after the client sets a desired gross amount. The DAO supplies the
 * figures up to the requested last day. The handler derives how much, and what percentage, the
 * desired amount cuts from the original gross. It then copies the request's last day and
 * replacement ranges onto the returned options.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.TicketMigration.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.TicketMigration
{
    public class UpdateMigrationOptionsHandler : AutoCommitMessageHandler<UpdateMigrationOptionsRequest>
    {
        private readonly IMigrationDAO dao;

        public UpdateMigrationOptionsHandler(IMigrationDAO dao)
        {
            this.dao = dao;
        }

        protected override AbstractMessage Process(UpdateMigrationOptionsRequest request)
        {
            var migrationOptions = dao.GetMigrationOptions(request.Options.LastDayToMigrate);

            decimal desiredGrossAmount = request.Options.DesiredGrossAmount;

            // This is negative when the desired amount exceeds the original. For example, original
            // 1000 and desired 800 give 200.
            decimal reducedAmount = migrationOptions.OriginalGrossAmount - desiredGrossAmount;

            decimal reducedPercentage = 0;

            // With an original gross of 0, the division is skipped and the percentage stays 0.
            if (migrationOptions.OriginalGrossAmount != 0)
            {
                // Tracing 1000 and 200: 200/1000*100 = 20. A desired amount above the original
                // gives 0, not a negative percentage.
                reducedPercentage = reducedAmount < 0
                                        ? 0
                                        : reducedAmount/migrationOptions.OriginalGrossAmount*100;

            }

            migrationOptions.LastDayToMigrate = request.Options.LastDayToMigrate;
            migrationOptions.DesiredGrossAmount = desiredGrossAmount;
            // This is clamped at 0 like the percentage, so a desired 1200 against 1000 stores 0
            // here.
            migrationOptions.ReducedAmount = reducedAmount < 0 ? 0 : reducedAmount;
            migrationOptions.ReducedPercentage = reducedPercentage;
            migrationOptions.ReplaceWithAmountsFromTo = request.Options.ReplaceWithAmountsFromTo;
            migrationOptions.ReplaceWithAmountUpTo = request.Options.ReplaceWithAmountUpTo;



            return new UpdateMigrationOptionsResponse
                       {
                           Options = migrationOptions
                       };
        }
    }
}
