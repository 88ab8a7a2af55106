/*
 * Plain data describing a video event; because it is serializable, it is copied by value when
 * passed across the DVR's application domain boundary.
 */
using System;

namespace CALVILIO.CCTV 
{
    [System.Serializable]
	public class VideoEvent 
	{
		public string MachineName { get; set; }
		public string ApplicationName { get; set; }
		public string Location { get; set; }
		public string User { get; set; }
		public DateTime DateTime { get; set; }
		public string Type { get; set; }
		public string Action { get; set; }
		public string Details { get; set; }
	}
}
