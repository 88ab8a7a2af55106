/*
 * An internal class with no members or behaviour.
 */
namespace CALVILIO.POS.Server.IntegrationServices.Xsd
{
    internal class XsdNamespaceLocator
    {
    }
}
