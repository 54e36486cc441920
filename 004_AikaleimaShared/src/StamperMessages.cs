/*
 * Finnish texts for stamper outcomes: two lookup failures, a stamper not selected, and success in
 * loading names, loading one stamper or saving.
 */
namespace AikaleimaShared {
    public static class StamperMessages {
        public const string StamperError = "Leimaajaa ei läydy";
        public const string StamperNotSetError = "Leimaaja ei ole valittu";
        public const string StamperNotExistError = "Leimaajaa ei ole";
        public const string StamperNamesLoadSuccess = "Leimaajien haku onnistui";
        public const string StamperLoadSuccess = "Leimaajan haku onnistui";
        public const string StamperSaveSuccess = "Leimaajan tallennus onnostui";
    }
}
