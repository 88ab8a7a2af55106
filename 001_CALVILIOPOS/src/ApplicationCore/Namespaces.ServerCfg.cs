// Namespaces the configuration tool imports without using any of their members.

namespace CALVILIO.POS.ApplicationCore.Services.Impl
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Infrastructure.Update.Impl
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Shared.Utils
{
    internal static class NamespaceMarker
    {
    }
}
