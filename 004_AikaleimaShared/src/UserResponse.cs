/*
 * User data in transit: a mutable response with message fields and optional device ids, and save
 * and registration requests that wrap it together with a loginToken.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace AikaleimaShared {
    public class UserResponse {
        public string Message { get; set; } = "";
        public string MessageType { get; set; } = "";
        public int Id { get; set; } = 0;
        public string Name { get; set; } = "";
        public string NameError { get; set; } = "";
        public string Key { get; set; } = "";
        public string LoginKey { get; set; } = "";
        public bool Pincode { get; set; } = false;
        /// <summary>
        /// Both device ids default to null, so no device is set until one is assigned.
        /// </summary>
        public int? DeviceId { get; set; } = null;
        public int? NewDeviceId { get; set; } = null;
    }
    public record UserSaveRequest(string System, string loginToken, UserResponse User);
    public record SendUserRegistrationRequest(string loginToken, UserResponse User);
}
