using System;

namespace CALVILIO.CCTV
{
	/// <summary>
	/// This is a fascade for accessing a CctvSystem.
	/// </summary>
	public interface ICctvSystem : IDisposable
	{
		/// <summary>
		/// This method displays the main DVR screen.
		/// </summary>
		void Show();

		/// <summary>
		/// This method launches the DVR configuration.
		/// </summary>
		void Configure();

		/// <summary>
		/// This method navigates the DVR to the given video event.
		/// </summary>
		/// <param name="event">The event to navigate to.</param>
		void NavigateTo(VideoEvent @event);
	}
}
