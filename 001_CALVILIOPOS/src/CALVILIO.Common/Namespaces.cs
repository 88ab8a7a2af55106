// The first commit imports these namespaces without using any of their members; a namespace
// exists for the compiler only through a type, so each holds this one internal marker.

namespace CALVILIO.Common.IOC
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.Stack
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.Stack.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.Stack.Reflection
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.Stack.Utils
{
    internal static class NamespaceMarker
    {
    }
}
