// Namespaces the first commit imports without using any of their types; each holds this one internal marker.

namespace CALVILIO.POS.Wizard.Configurator
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Wizard.Data
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Wizard.UI.Appearance
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Wizard.UI.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Wizard.UI.Controls
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Wizard.UI.Presenter
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.ViewModel.Login
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.ViewModel.Wizard
{
    internal static class NamespaceMarker
    {
    }
}
