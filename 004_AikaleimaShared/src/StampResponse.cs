/*
 * JSON shapes for stamps: one row with every value held as a string, a batch save request tagged
 * with system and key, and a list response carrying a message type and text.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace AikaleimaShared {
    //For stamp info response and stamp modification response
    public record StampResponse {
        /// <summary>
        /// Every string property starts empty, so a new or partly filled instance never holds null
        /// in these fields.
        /// </summary>
        public string Key { get; set; } = "";
        public string DeviceKey { get; set; } = "";
        public string StamperKey { get; set; } = "";
        public string StamperName { get; set; } = "";
        public string StampcategoryKey { get; set; } = "";
        public string StampcategoryName { get; set; } = "";
        public string Timestamp { get; set; } = "";
        public string State { get; set; } = "";
        public string Latitude { get; set; } = "";
        public string Longitude { get; set; } = "";

        /// <summary>
        /// Parsed again on each read with DateTime.TryParse under the current culture. An empty or
        /// unparseable Timestamp gives null instead of throwing.
        /// </summary>
        public DateTime? TimestampAsDateTime {
            get {
                DateTime dt;
                if (DateTime.TryParse(Timestamp, out dt)) {
                    return dt;
                }
                return null;
            }
        }
    }

    public record SaveDeviceStampsRequest(string System, string Key, List<StampingRequest> Stamps);
    public record StampsResponse(string MessageType, string Message, List<StampResponse> Stamps);
}
