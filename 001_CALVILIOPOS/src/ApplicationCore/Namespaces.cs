// Namespaces the first commit imports without using any of their members; a namespace exists for
// the compiler only through a type, so each holds this one internal marker.

namespace CALVILIO.POS.Infrastructure.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.ApplicationCore.Shared.Mappers.Sales.Converters.Implementations
{
    internal static class NamespaceMarker
    {
    }
}
