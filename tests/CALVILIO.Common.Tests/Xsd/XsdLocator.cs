namespace CALVILIO.Common.Tests.Xsd
{
    /// <summary>Marks the namespace of the embedded test schemas.</summary>
    public class XsdLocator
    {
    }
}
