/*
 * Race-mode flag and system with status message; strings start empty.
 */
using Shared;

namespace AikaleimaShared {
	public class SettingsResponse
	{
		public bool RaceMode { get; set; }
		public string System { get; set; } = "";
		public string MessageType { get; set; } = "";
		public string Message { get; set; } = "";
	}
}
