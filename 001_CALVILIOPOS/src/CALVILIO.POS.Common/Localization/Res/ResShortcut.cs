// The programs name the keys as Res.Msg.X (Res.Const.X…) from their own namespaces under CALVILIO,
// where a using of CALVILIO.POS.Common.Localization does not reach the nested namespace Res. These
// classes make Res.<group> resolve there; each is its group of keys.
namespace CALVILIO.Res
{
    public sealed class Msg : POS.Common.Localization.Res.Msg { private Msg() { } }
    public sealed class Const : POS.Common.Localization.Res.Const { private Const() { } }
    public sealed class Doc : POS.Common.Localization.Res.Doc { private Doc() { } }
    public sealed class Cfg : POS.Common.Localization.Res.Cfg { private Cfg() { } }
    public sealed class Menu : POS.Common.Localization.Res.Menu { private Menu() { } }
    public sealed class Common : POS.Common.Localization.Res.Common { private Common() { } }
}
