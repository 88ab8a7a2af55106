// Stand-in for a DVR vendor's plug-in (a device's software that can't be had): a Dvr that the
// CCTV library loads in its own AppDomain as cctv.xml names it, and that only reports each call,
// on the console and as a line in dvr.log in its own folder.
using System;
using System.IO;
using CALVILIO.CCTV;

namespace CctvDvr
{
    public class StubDvr : Dvr
    {
        public override void Show()
        {
            Report("Show");
        }

        public override void Configure()
        {
            Report("Configure");
        }

        public override void NavigateTo(VideoEvent @event)
        {
            Report(string.Format("NavigateTo {0} {1} {2} {3:s} {4}", @event.MachineName, @event.User, @event.Type, @event.DateTime, @event.Details));
        }

        public override void Dispose()
        {
            Report("Dispose");
        }

        private static void Report(string call)
        {
            var line = string.Format("[DVR in domain {0}] {1}", AppDomain.CurrentDomain.FriendlyName, call);
            Console.WriteLine(line);
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dvr.log"), line + Environment.NewLine);
        }
    }
}
