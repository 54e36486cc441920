/*
 * Carries one device's data plus a status message and a per-field error; the validators fill
 * NameError. Strings default to empty, except Stampername, which starts null.
 */
namespace AikaleimaShared {
	public class DeviceResponse
	{
		public int Id { get; set; }
		public string Stampername { get; set; }
		public bool GPS { get; set; }
		public string Message { get; set; } = string.Empty; 
		public string MessageType { get; set; } = string.Empty;
		public string StamperKey { get; set; } = string.Empty;
		public string Name { get; set; } = string.Empty;
		public string NameError { get; set; } = string.Empty;
		public string Key { get; set; } = string.Empty;
		public string LoginKey { get; set; } = string.Empty;
	}
}
