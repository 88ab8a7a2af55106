using System.Reflection;

[assembly: AssemblyTitle("CALVILIO.POS.UsageTracker")]
[assembly: AssemblyCompany("CALVILIO Microelectronics")]
[assembly: AssemblyProduct("Agora Retail")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
