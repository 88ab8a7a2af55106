using System.Reflection;

[assembly: AssemblyTitle("CALVILIO.POS.Server")]
[assembly: AssemblyCompany("CALVILIO Microelectronics")]
[assembly: AssemblyProduct("Agora Retail")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: AssemblyInformationalVersion("1.0.0.0")]
