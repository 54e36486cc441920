/*
 * Gives each device operation a fixed identifier string, so callers name the operation through one
 * constant rather than a repeated literal.
 */
namespace AikaleimaShared {
    public static class DeviceAPICalls {
        public const string DeviceByKey = "56D2B1FB-F6E4-49C1-9843-982E14B6BCA4";
        public const string DeviceById = "FCAFBDE4-5E49-4957-AA3F-47D9AED9E7F7";
        public const string SaveDevice = "F60F17D5-3448-4B11-9E73-95EF4D4A9F58";
        public const string DeviceNamesByUser = "78D80309-C932-4520-B662-8C9390F0769C";
    }
}
