using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("CALVILIO.POS.MenuApplication.Mini")]
[assembly: AssemblyCompany("CALVILIO Microelectronics")]
[assembly: AssemblyProduct("Ágora Mini")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
