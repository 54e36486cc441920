/*
 * Finnish texts for loading and saving stamp categories. The nothing-to-save text matches the
 * settings one word for word.
 */
namespace AikaleimaShared {
    public static class StampcategoryMessages {
        public const string StampcategoryLoadSuccess = "Leimauslajien haku onnistui";
        public const string StampcategoryLoadFail = "Leimauslajien haku epäonnistui";
        public const string StampcategorySaveSuccess = "Leimauslajien tallennus onnistui";
        public const string StampcategorySaveNothingToSave = "Ei muuttuneita tietoja";
    }
}
