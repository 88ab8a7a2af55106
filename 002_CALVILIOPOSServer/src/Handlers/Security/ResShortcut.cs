// LoginHandler names keys as Res.X through its alias `using Res = CALVILIO.POS.Common.Localization.Res.Msg`;
// the namespace CALVILIO.Res is found before a file's alias, so a class Res here answers both Res.X and Res.Msg.X.
namespace CALVILIO.POS.Server.Handlers.Security
{
    internal class Res : POS.Common.Localization.Res.Msg
    {
        internal sealed class Msg : POS.Common.Localization.Res.Msg
        {
        }
    }
}
