// The first commit imports these namespaces without using any of their members; a namespace exists
// for the compiler only through a type, so each holds this one internal marker.

namespace CALVILIO.POS.Common.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Common.EntityHelpers.Payment.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Common.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Common.System
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Common.Integration
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Common.Enum.Pos.Xml
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Common.Collections
{
    internal static class NamespaceMarker
    {
    }
}
