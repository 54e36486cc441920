/*
 * Identifier strings for the two settings operations, loading and saving.
 */
namespace AikaleimaShared {
    public static class SettingAPICalls {
        public const string GetSettings = "61B2A634-3336-4423-ABCD-C0B1BF371F33";
        public const string SaveSettings = "59842D52-7865-4425-BA6A-F344C454531D";
    }
}
