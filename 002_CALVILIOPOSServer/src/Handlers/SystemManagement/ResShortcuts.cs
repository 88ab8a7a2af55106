// The handlers of these namespaces name keys both as Res.Msg.X and, through their alias
// `using Res = CALVILIO.POS.Common.Localization.Res.Msg`, as Res.X; the namespace CALVILIO.Res is found
// before a file's alias, so a class Res here answers both forms.
namespace CALVILIO.POS.Server.Handlers.SystemManagement.Categories
{
    internal class Res : POS.Common.Localization.Res.Msg
    {
        internal sealed class Msg : POS.Common.Localization.Res.Msg
        {
        }
    }
}

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Companies
{
    internal class Res : POS.Common.Localization.Res.Msg
    {
        internal sealed class Msg : POS.Common.Localization.Res.Msg
        {
        }
    }
}
