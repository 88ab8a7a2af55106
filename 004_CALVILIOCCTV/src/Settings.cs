/*
 * Holds the assembly name, type name and path used to load the DVR, taken either from arguments or
 * from cctv.xml in the application base directory.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace CALVILIO.CCTV
{
	public class Settings 
	{
		public Settings()
		{
			string file = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cctv.xml");
			// Without the file, all three properties stay null, which later makes DVR creation
			// throw.
			if (!System.IO.File.Exists(file))
				return;

			var document = XDocument.Load(file);
			var assembly = document.Descendants("Assembly").First().Value;
			var type = document.Descendants("Type").First().Value;
			var path = document.Descendants("Path").First().Value;
			Initialize(assembly, type, path);
		}

		public Settings(string assembly, string type, string path)
		{
			Initialize(assembly, type, path);
		}

		private void Initialize(string assembly, string type, string path)
		{
			Assembly = assembly;
			Type = type;
			Path = path;
		}
		
		public string Type { get; private set; }
		public string Path { get; private set; }
		public string Assembly { get; private set; }
	}
}
