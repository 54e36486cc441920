/*
 * Finnish texts reported for stamp outcomes. They cover an invalid stamper key, loading, saving
 * single or cached stamps, and moving, restoring or deleting transferred rows, along with the
 * cases where there is nothing to act on.
 */
namespace AikaleimaShared {
    public static class StampMessages {
        public const string StamperKeyInvalidError = "Leimaaja tunnis on virheellinen";
        public const string StampingDataLoadSuccess = "Leimaustietojen haku onnistui";
        public const string NoStampingData = "Ei leimaustietoja";
        public const string SaveStampsSuccess = "Leimaustietojen tallennus onnistui";
        public const string SaveStampError = "Leimaustiedon tallennus epäonnistui";
        public const string SaveStampCacheSuceess = "Leimaus cachen tallennus onnistui";
        public const string NoRowsToUpdate = "Ei muutettavia rivejä";
        public const string MarkTransferedSuccess = "Leimausrivien siirto onnistui";
        /// <summary>
        /// A single word rather than an outcome sentence like its neighbours, so it reads as a
        /// label, not a result message.
        /// </summary>
        public const string Transfered = "Siirretty";
        public const string RestoreTransferedSuccess = "Leimausrivien palautus onnistui";
        public const string DeleteTransferedSuccess = "Leimausrivien poisto onnistui";
        public const string NoStampDataToChange = "Ei leimaustietoja, joiden tilaa vaihtaa";
        public const string NoStampDataToMove = "Ei leimaustietoja siirrettäväksi";
    }
}
