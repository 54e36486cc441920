/*
 * Mutable record describing one stamping event by keys; timestamp and coordinates are kept as
 * strings, and every field defaults to empty.
 */
namespace AikaleimaShared;

public record StampingRequest
{
	public string System { get; set; } = "";
	public string Key { get; set; } = "";
	public string DeviceKey { get; set; } = "";
	public string DeviceName { get; set; } = "";
	public string StamperKey { get; set; } = "";
	public string StampcategoryKey { get; set; } = "";
	public string Timestamp { get; set; } = "";
	public string Latitude { get; set; } = "";
	public string Longitude { get; set; } = "";
}
