// Server namespaces the first commit imports without using any of their members; a namespace exists
// for the compiler only through a type, so each holds this one internal marker.

namespace CALVILIO.POS.Server.BL
{
    /// <summary>
    /// Static and empty, the marker can't be instantiated and offers nothing to call. Its presence
    /// alone declares the namespace around it.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Server.Services.Security
{
    /// <summary>
    /// Every namespace reuses the same class name, but the full names differ, so the markers don't
    /// clash.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Server.Services.SystemManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Server.Data.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Infrastructure.Log
{
    /// <summary>
    /// This and the next namespace lie outside CALVILIO.POS.Server yet are declared in this
    /// assembly. Being internal, each marker stays hidden from other assemblies.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Infrastructure.Dmo
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Server.Model
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Server.Services.Ordering
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Server.Services.Reporting
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Server.Handlers.ApplicationModeChange
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Server.Errors.Warnings
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Server.Mappers.Printing
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Server.Notifications
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Server.Security
{
    internal static class NamespaceMarker
    {
    }
}
