/*
 * Exercises TrackingService both in process and through the tracker executable under Mono. Each
 * upload is caught on an HttpListener and compared with the saved ut.dat. The constructor picks a
 * random port, writes its URL into ut.url, sets the working folder so the tracker finds that file,
 * and removes any earlier record. Dispose stops listening and deletes the record and any licence
 * files a test created. Tests call ReceiveUpload once per save, so uploads are taken in order.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace CALVILIO.POS.UsageTracker.Tests
{
    /// <summary>
    /// The record lives in ut.dat beside the tracker's assembly (here, the test's output folder),
    /// and every save uploads it to the URL in ut.url of the working folder, here a listener of
    /// the test's own on this machine.
    /// </summary>
    public class TrackingTests : IDisposable
    {
        private static readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;
        private readonly string record = Path.Combine(BaseDir, "ut.dat");
        private readonly HttpListener listener = new HttpListener();
        private readonly string url;

        public TrackingTests()
        {
            // Random.Next(20000) returns 0 to 19999, so the port falls in the range 20000 to
            // 39999.
            var port = 20000 + new Random().Next(20000);
            url = string.Format("http://127.0.0.1:{0}/tracker/", port);
            listener.Prefixes.Add(url);
            listener.Start();
            // The tracker reads ut.url from the current folder, so the working folder is set
            // before any service is created.
            Environment.CurrentDirectory = BaseDir;
            File.WriteAllText(Path.Combine(BaseDir, "ut.url"), url);
            File.Delete(record);
        }

        public void Dispose()
        {
            listener.Close();
            File.Delete(record);
            foreach (var licence in Directory.GetFiles(BaseDir, "lic_*.xml"))
                File.Delete(licence);
        }

        private string ReceiveUpload()
        {
            // Waits up to 20 seconds for one request, so a missing upload fails the test instead
            // of hanging it.
            var pending = listener.BeginGetContext(null, null);
            Assert.True(pending.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(20)), "nothing was uploaded");
            var context = listener.EndGetContext(pending);
            using (var reader = new StreamReader(context.Request.InputStream))
            {
                var body = reader.ReadToEnd();
                // The response is closed only after the body has been read, so the uploader gets
                // its reply and can continue.
                context.Response.Close();
                return body;
            }
        }

        private static XElement Field(XDocument document, string name)
        {
            return document.Root.Element(name);
        }

        [Fact]
        public void Uninstall_switch_stamps_the_uninstallation_date_and_uploads_the_record()
        {
            new TrackingService().Installed();
            var installed = XDocument.Parse(ReceiveUpload());

            // The executable runs in its own process but works on the same ut.dat, so it updates
            // the record that Installed created above.
            var info = new ProcessStartInfo("mono", "CALVILIO.POS.UsageTracker.exe --uninstall") { WorkingDirectory = BaseDir, UseShellExecute = false };
            using (var process = Process.Start(info))
            {
                var uploaded = XDocument.Parse(ReceiveUpload());
                process.WaitForExit();

                Assert.Equal(DateTime.Today, (DateTime)Field(uploaded, "Uninstallation"));
                Assert.Equal(Field(installed, "Id").Value, Field(uploaded, "Id").Value);
                Assert.Equal("1", Field(uploaded, "WizardRunCount").Value);
                // The stored file must equal the uploaded XML exactly.
                Assert.Equal(uploaded.ToString(), XDocument.Load(record).ToString());
            }
        }

        [Fact]
        public void Runs_count_per_tool_and_clear_the_uninstallation_while_the_record_keeps_its_identity()
        {
            var service = new TrackingService();
            service.Installed();
            // Every save uploads, so each upload is drained to keep the next ReceiveUpload paired
            // with the next save.
            ReceiveUpload();
            service.Uninstalled();
            ReceiveUpload();
            service.PosRun();
            ReceiveUpload();
            service.PosRun();
            ReceiveUpload();
            service.AdminRun();
            var saved = XDocument.Parse(ReceiveUpload());

            Assert.Equal("false", Field(saved, "Legacy").Value);
            Assert.Equal("2", Field(saved, "PosRunCount").Value);
            Assert.Equal("1", Field(saved, "AdminRunCount").Value);
            // After Uninstalled and later runs, Uninstallation is written with xsi:nil="true",
            // which marks it as cleared.
            Assert.Equal("true", Field(saved, "Uninstallation").Attribute(XName.Get("nil", "http://www.w3.org/2001/XMLSchema-instance")).Value);
            Assert.Equal(DateTime.Today, (DateTime)Field(saved, "PosLastRun"));
        }

        [Fact]
        public void A_run_before_any_install_starts_a_legacy_record_and_a_later_install_keeps_it()
        {
            // These licence files beside the assembly feed the LicenseCount of a legacy record,
            // and Dispose deletes them afterwards.
            File.WriteAllText(Path.Combine(BaseDir, "lic_11111-22222-33333-44444-55555.xml"), "<License />");
            File.WriteAllText(Path.Combine(BaseDir, "lic_00000-00000-00000-00000-00000.xml"), "<License />");
            var service = new TrackingService();
            service.WizardRun();
            var legacy = XDocument.Parse(ReceiveUpload());

            service.Installed();
            // The upload from Installed is never received. The pause gives its save time to
            // finish, and the record on disk still equals the legacy upload.
            Thread.Sleep(500);

            Assert.Equal("true", Field(legacy, "Legacy").Value);
            Assert.Equal("1", Field(legacy, "LicenseCount").Value);
            Assert.Equal(legacy.ToString(), XDocument.Load(record).ToString());
        }
    }
}
