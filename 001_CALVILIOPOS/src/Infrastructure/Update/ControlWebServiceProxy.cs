/*
 * Calls a single remote operation, GetState, over document/literal wrapped SOAP, posting to
 * whatever URL the caller gives, and returns the reply typed as GetStateResult.
 */
using System.Web.Services;
using System.Web.Services.Protocols;

namespace CALVILIO.POS.Infrastructure.Update
{
    /// <summary>SOAP client of the update server's control service (AgoraCenter + /agora/control.asmx).</summary>
    [WebServiceBinding(Name = "ControlWebServiceSoap", Namespace = "http://www.vendor-host.example/")]
    public class ControlWebServiceProxy : SoapHttpClientProtocol
    {
        public ControlWebServiceProxy(string url)
        {
            this.Url = url;
        }

        [SoapDocumentMethod("http://www.vendor-host.example/GetState", RequestNamespace = "http://www.vendor-host.example/", ResponseNamespace = "http://www.vendor-host.example/", Use = global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public GetStateResult GetState(string encryptedContractInformation)
        {
            // Invoke serializes the argument into the wrapped request, posts it to Url and returns
            // the deserialized outputs, whose first entry is the method's return value.
            object[] results = this.Invoke("GetState", new object[] { encryptedContractInformation });
            return (GetStateResult)results[0];
        }
    }
}
