/*
 * Declares encryption that turns plain text or an XML-serialized value into Base64.
 */
namespace CALVILIO.POS.Infrastructure.Crypto
{
    public interface ICryptoServiceProvider
    {
        string EncryptTextToBase64(string text);

        string EncryptXmlToBase64<T>(T value);
    }
}
