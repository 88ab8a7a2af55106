/*
 * Forwards Show, Configure and NavigateTo to a DVR object that it creates on first use inside a
 * separate application domain, using the configured assembly, type and path. Dispose releases
 * both, so a later call creates them again.
 */
using System;

namespace CALVILIO.CCTV 
{
	public class CctvSystem : ICctvSystem 
	{
		private Dvr dvr;
		private AppDomain appDomain;
		private readonly Settings settings;

		public CctvSystem(Settings settings) 
		{
			this.settings = settings;
		}
		
		public CctvSystem() : this(new Settings()) 
		{
		}

		Dvr GetDVR()
		{
			return dvr ?? (dvr = CreateDVR());
		}

		Dvr CreateDVR() 
		{
			string identity = string.Format("{0}{1}{2}", settings.Assembly, settings.Type, settings.Path);
			// string.Format renders null arguments as empty, so this fails only when all three
			// settings are null or empty, as when no cctv.xml was found.
			if (string.IsNullOrEmpty(identity))
				throw new CctvException("DVR has not been configured. You must configure DVR before using it.");

			string applicationBase = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings.Path);
			appDomain = AppDomain.CreateDomain("CCTV", null, applicationBase, null, false);
			return (Dvr)appDomain.CreateInstanceAndUnwrap(settings.Assembly, settings.Type);
		}

		public void Dispose()
		{
			if (dvr == null)
				return;

			dvr.Dispose();
			AppDomain.Unload(appDomain);
			dvr = null;
		}

		public void Show()
		{
			GetDVR().Show();
		}

		public void Configure()
		{
			GetDVR().Configure();
		}

		public void NavigateTo(VideoEvent @event)
		{
			GetDVR().NavigateTo(@event);
		}
	}
}
