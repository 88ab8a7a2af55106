/*
 * A SOAP client for three remote operations. Each method passes its single string argument to
 * Invoke under the SOAP action named in its attribute, using document-literal, wrapped parameters
 * in the shown namespace.
 */
using System.Web.Services;
using System.Web.Services.Protocols;

namespace CALVILIO.POS.Infrastructure.Proxies
{
    [WebServiceBinding(Name = "FacadeWebServiceSoap", Namespace = "http://www.vendor-host.example/")]
    public class MyAgoraWebServiceProxy : SoapHttpClientProtocol
    {

        /// <summary>
        /// The endpoint is fixed at construction, so one instance talks to one URL.
        /// </summary>
        public MyAgoraWebServiceProxy(string url)
        {
            this.Url = url;
        }

        [SoapDocumentMethod("http://www.vendor-host.example/RegisterUser", RequestNamespace = "http://www.vendor-host.example/", ResponseNamespace = "http://www.vendor-host.example/", Use = global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public RegistrationResult RegisterUser(string encryptedInfo)
        {
            // Invoke returns the response parts. The first part is the operation's return value,
            // cast here to RegistrationResult.
            object[] results = this.Invoke("RegisterUser", new object[] { encryptedInfo });
            return ((RegistrationResult)(results[0]));
        }

        [SoapDocumentMethod("http://www.vendor-host.example/PublishMessageBatch", RequestNamespace = "http://www.vendor-host.example/", ResponseNamespace = "http://www.vendor-host.example/", Use = global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void PublishMessageBatch(string encryptedBatch)
        {
            // No reply value is read. A SOAP fault comes back as an exception from Invoke.
            this.Invoke("PublishMessageBatch", new object[] { encryptedBatch });
        }

        [SoapDocumentMethod("http://www.vendor-host.example/PublishStatus", RequestNamespace = "http://www.vendor-host.example/", ResponseNamespace = "http://www.vendor-host.example/", Use = global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void PublishStatus(string encryptedStatus)
        {
            this.Invoke("PublishStatus", new object[] { encryptedStatus });
        }
    }
}
