// Stand-in for the vendor's update server (ServerSettings.AgoraCenter + /agora/control.asmx): an
// HTTP listener on 127.0.0.1 that answers the SOAP 1.1 call GetState as "no upgrade available"
// (IsUpgradeAvailable false) and refuses anything else with a SOAP fault.
// Usage: mono UpdateServer.exe [port]   (default 8089; the server's settings point AgoraCenter at it)
using System;
using System.IO;
using System.Net;
using System.Text;

namespace UpdateServer
{
    static class Program
    {
        private const string NS = "http://www.vendor-host.example/";

        static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 8089;
            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            Console.WriteLine("Update server listening on http://127.0.0.1:{0}/agora/control.asmx", port);

            while (true)
            {
                var context = listener.GetContext();
                string body;
                using (var reader = new StreamReader(context.Request.InputStream))
                    body = reader.ReadToEnd();
                var action = (context.Request.Headers["SOAPAction"] ?? "").Trim('"');
                bool isGetState = context.Request.HttpMethod == "POST"
                    && context.Request.Url.AbsolutePath.EndsWith("/agora/control.asmx", StringComparison.OrdinalIgnoreCase)
                    && action == NS + "GetState";
                Console.WriteLine("{0} {1} {2} ({3} bytes)", context.Request.HttpMethod, context.Request.Url.AbsolutePath, action, body.Length);

                var answer = isGetState
                    ? Envelope("<GetStateResponse xmlns=\"" + NS + "\"><GetStateResult><IsUpgradeAvailable>false</IsUpgradeAvailable></GetStateResult></GetStateResponse>")
                    : Envelope("<soap:Fault><faultcode>soap:Client</faultcode><faultstring>Unknown operation</faultstring></soap:Fault>");
                var bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.StatusCode = isGetState ? 200 : 500;
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static string Envelope(string content)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                   + content + "</soap:Body></soap:Envelope>";
        }
    }
}
