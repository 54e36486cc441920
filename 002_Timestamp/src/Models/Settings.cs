/*
 * Holds the device configuration loaded from and saved to the Settings key-value table; Message
 * carries load or save warnings.
 */
namespace Timestamp.Models;

public class Settings
{
    public string Message { get; set; } = "";
    public string SystemToken { get; set; } = string.Empty;
    public string Key { get; set; } = string.Empty;
    public string LoginToken { get; set; } = string.Empty;
    public string Id { get; set; } = "";
    public string StamperKey { get; set; } = "";
    public string StamperName { get; set; } = "";
    public string DeviceName { get; set; } = "";
    public List<StampType> StampTypes { get; set; } = [];
}
