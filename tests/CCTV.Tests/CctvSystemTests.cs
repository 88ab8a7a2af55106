/*
 * Tests CctvSystem by writing a cctv.xml settings file beside the test assembly, driving the
 * system, and comparing the DVR plug-in's call log with the expected calls. The constructor clears
 * the log so each test starts with no lines. Dispose removes both the settings file and the log,
 * so a test that writes no cctv.xml finds none left behind.
 */
using System;
using System.IO;
using Xunit;

namespace CALVILIO.CCTV.Tests
{
    /// <summary>
    /// The stand-in DVR plug-in sits in the Dvr folder of the test's output and writes each call
    /// it gets into dvr.log there.
    /// </summary>
    public class CctvSystemTests : IDisposable
    {
        private static readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;
        private readonly string settingsFile = Path.Combine(BaseDir, "cctv.xml");
        private readonly string callLog = Path.Combine(BaseDir, "Dvr", "dvr.log");

        public CctvSystemTests()
        {
            File.Delete(callLog);
        }

        public void Dispose()
        {
            File.Delete(settingsFile);
            File.Delete(callLog);
        }

        [Fact]
        public void Loads_the_dvr_named_in_cctv_xml_in_its_own_domain_and_forwards_each_call()
        {
            // The settings give the assembly, the type inside it, and the folder under the output
            // folder to load the DVR from.
            File.WriteAllText(settingsFile, "<Cctv><Dvr><Assembly>CctvDvr</Assembly><Type>CctvDvr.StubDvr</Type><Path>Dvr</Path></Dvr></Cctv>");
            var cctv = new CctvSystem();

            cctv.Show();
            cctv.NavigateTo(new VideoEvent { MachineName = "CAJA1", User = "ana", Type = "Ticket", DateTime = new DateTime(2026, 1, 2, 3, 4, 5), Details = "T-7" });
            // Configure is called after a Dispose, and a second Dispose follows it, to show that
            // calls still reach the DVR after it has been disposed.
            cctv.Dispose();
            cctv.Configure();
            cctv.Dispose();

            // Each line has the domain name CCTV as its prefix, and the event fields are joined by
            // spaces, with the date in sortable form, 2026-01-02T03:04:05.
            Assert.Equal(new[]
            {
                "[DVR in domain CCTV] Show",
                "[DVR in domain CCTV] NavigateTo CAJA1 ana Ticket 2026-01-02T03:04:05 T-7",
                "[DVR in domain CCTV] Dispose",
                "[DVR in domain CCTV] Configure",
                "[DVR in domain CCTV] Dispose"
            }, File.ReadAllLines(callLog));
        }

        [Fact]
        public void Without_cctv_xml_every_call_says_the_dvr_is_not_configured_and_dispose_does_nothing()
        {
            var cctv = new CctvSystem();

            // With no settings file, each forwarding call throws CctvException, and only Dispose
            // completes without throwing.
            Assert.Contains("DVR has not been configured", Assert.Throws<CctvException>(() => cctv.Show()).Message);
            Assert.Throws<CctvException>(() => cctv.Configure());
            Assert.Throws<CctvException>(() => cctv.NavigateTo(new VideoEvent()));
            cctv.Dispose();
        }
    }
}
