/*
 * Computes the default migration options. The cut-off is yesterday by the system clock, and the
 * migration DAO builds the options up to that day. The handler itself writes nothing.
 */
using System;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.TicketMigration.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.TicketMigration
{
    public class CreateMigrationOptionsHandler : AutoCommitMessageHandler<CreateMigrationOptionsRequest>
    {
        private readonly IMigrationDAO dao;

        public CreateMigrationOptionsHandler(IMigrationDAO dao)
        {
            this.dao = dao;
        }

        protected override AbstractMessage Process(CreateMigrationOptionsRequest message)
        {
            // Today is excluded. For example, run on the 15th, the last day to migrate is the
            // 14th.
            DateTime lastDayToMigrate = CALVILIO.Common.System.SystemTime.Today().AddDays(-1);
            var migrationOptions = dao.GetMigrationOptions(lastDayToMigrate);

            return new CreateMigrationOptionsResponse
                       {
                           Options = migrationOptions
                       };
        }
    }
}
