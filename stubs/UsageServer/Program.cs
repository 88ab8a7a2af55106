// Stand-in for the vendor's usage-tracking server (the URL in ut.url): an HTTP listener on
// 127.0.0.1 that keeps every record it receives as a numbered file and answers 200.
// Usage: mono UsageServer.exe [port] [folder]   (defaults: 8088, ./received)
using System;
using System.IO;
using System.Net;

namespace UsageServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 8088;
            var folder = Path.GetFullPath(args.Length > 1 ? args[1] : "received");
            Directory.CreateDirectory(folder);

            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            Console.WriteLine("Usage server listening on http://127.0.0.1:{0}/, keeping records in {1}", port, folder);

            for (var count = 1; ; count++)
            {
                var context = listener.GetContext();
                string body;
                using (var reader = new StreamReader(context.Request.InputStream))
                    body = reader.ReadToEnd();
                var file = Path.Combine(folder, string.Format("{0:D4}.xml", count));
                File.WriteAllText(file, body);
                Console.WriteLine("{0} {1} {2} bytes -> {3}", context.Request.HttpMethod, context.Request.Url.AbsolutePath, body.Length, file);
                context.Response.StatusCode = 200;
                context.Response.Close();
            }
        }
    }
}
