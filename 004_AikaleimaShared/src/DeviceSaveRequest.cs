/*
 * Positional record pairing System and loginToken strings with a DeviceResponse.
 */
namespace AikaleimaShared;

public record DeviceSaveRequest(string System, string loginToken, DeviceResponse Device);
