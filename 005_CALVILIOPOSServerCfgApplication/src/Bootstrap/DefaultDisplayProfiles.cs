/*
 * Builds the default display profile, a PC action profile named BasicPC with only its name set.
 */
using CALVILIO.POS.Domain.Display;

namespace CALVILIO.POS.ServerCfgApplication.Bootstrap
{
    public static class DefaultDisplayProfiles
    {
        public static ActionDisplayProfile CreateBasicPC()
        {
            return new PCActionDisplayProfile { Name = "BasicPC" };
        }
    }
}
