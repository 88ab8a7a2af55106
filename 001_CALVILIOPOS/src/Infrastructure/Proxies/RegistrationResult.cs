/*
 * Lists the outcomes a web service returns when registering a user account.
 */
namespace CALVILIO.POS.Infrastructure.Proxies
{
    [global::System.Xml.Serialization.XmlType(Namespace = "http://www.calvilio.example/")]
    public enum RegistrationResult
    {
        UserCreated,
        UserUpdated,
        InvalidPassword
    }
}
