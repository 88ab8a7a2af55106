// The first commit imports these namespaces without using any of their members; a namespace
// exists for the compiler only through a type, so each holds this one internal marker.

namespace CALVILIO.POS.Domain.Agora
{
    /// <summary>
    /// Each marker is internal, static and empty. It adds nothing that can be called, created or
    /// seen outside the assembly. The same class name can repeat here because each copy sits in its
    /// own namespace.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Domain.Contexts
{
    /// <summary>
    /// If any one marker is deleted, a using directive for its namespace stops compiling. The only
    /// exception is when some other type has been declared in that namespace.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Domain.Customers
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Domain.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Domain.Exceptions
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Domain.Factories.PrintData
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Domain.Model
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Domain.Options
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Domain.Ordering.Payments
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Domain.Partners
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Domain.Printing.Custom
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Domain.Printing.Tickets.RenderingEngine
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Domain.Printing.Tickets.RenderingEngine.ReportDefinition
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Domain.Series.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Domain.Specifications
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Domain.Validation.Components
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Domain.Validation.Discounts.Value.AmountIsGreaterThanZero
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Domain.Validation.Implementations
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Domain.Validation.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Domain.Validation.Issues
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Domain.Validation.Rules
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Domain.Validation.Sales.Serie.ExpedientNumberError
{
    internal static class NamespaceMarker
    {
    }
}

namespace CALVILIO.POS.Domain.Validation.Tickets.CreditNoteRefund
{
    /// <summary>
    /// Once a real type is added to one of these namespaces, its marker is no longer needed. The
    /// two can still sit side by side, because the marker has no members that could clash.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
