/*
 * Abstract DVR contract; deriving from MarshalByRefObject lets the loading application domain call
 * it through a proxy.
 */
using System;

namespace CALVILIO.CCTV 
{
	public abstract class Dvr : MarshalByRefObject, IDisposable 
	{
		public abstract void Show();
		public abstract void Configure();
		public abstract void NavigateTo(VideoEvent @event);
		public abstract void Dispose();
	}
}
