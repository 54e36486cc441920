/*
 * Finnish outcome texts for settings: loaded, saved, or nothing changed and so nothing was saved.
 */
namespace AikaleimaShared {
    public static class SettingMessages {
        public const string SettingsLoadSuccess = "Asetusten haku onnistui";
        public const string SettingsSaveSuccess = "Asetusten tallennus onnistui";
        public const string SettingsSaveNothingToSave = "Ei muuttuneita tietoja";
    }
}
