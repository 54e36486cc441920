/*
 * Positional record pairing a loginToken with a DeviceResponse, without System.
 */
namespace AikaleimaShared;

public record SendDeviceRegistrationRequest(string loginToken, DeviceResponse Device);
