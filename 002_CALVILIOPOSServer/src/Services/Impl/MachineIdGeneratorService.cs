using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Infrastructure.System.Impl;

namespace CALVILIO.POS.Server.Services.Impl
{
    /// <summary>This machine's id, the one MachineIdGenerator works out at start-up.</summary>
    public class MachineIdGeneratorService : IMachineIdGenerator
    {
        public string Generate()
        {
            return MachineIdGenerator.Generate();
        }
    }
}
