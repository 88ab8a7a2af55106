// Namespaces the first commit imports without using any of their types; each holds this one internal marker.

namespace CALVILIO.POS.Infrastructure.Communications.Impl.Emailing
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Infrastructure.Zapper
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Infrastructure.Helpers
{
    internal static class NamespaceMarker
    {
    }
}
