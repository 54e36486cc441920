/*
 * Holds the Finnish texts reported for device outcomes: login, saving, lookup failures, reset,
 * listing all devices or one user's devices, and registering a device or clearing its
 * registration.
 */
namespace AikaleimaShared {
    public static class DeviceMessages {
        public const string DeviceLoginSuccess = "Laitteen kirjautuminen onnistui";
        public const string DeviceSaveSuccess = "Laitteen tallennus onnistui";
        /// <summary>
        /// Three separate failure texts for a device that cannot be used. Each has its own wording,
        /// so choosing another constant changes what is shown.
        /// </summary>
        public const string DeviceError = "Laitetta ei löydy";
        public const string DeviceNotSetError = "Laitetta ei ole valittu";
        public const string DeviceNotExistError = "Laitetta ei ole";
        public const string DeviceResetSuccess = "Latteen alustus onnistui";
        public const string DeviceListSuccess = "Laitteiden haku onnistui";
        public const string UserDeviceListSuccess = "Käyttäjän laitteiden haku onnistui";
        public const string ResetDeviceRegistrationSuccess = "Laitteen tunnusteen  tyhjennus onnistui";
        public const string DeviceRegistrationSuccess = "Laitteen rekisteröinti onnistui";
    }
}
