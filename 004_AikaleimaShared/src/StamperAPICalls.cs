/*
 * Identifier strings for stamper operations: a user's stamper names, one stamper, and saving.
 */
namespace AikaleimaShared {
    public static class StamperAPICalls {
        public const string StamperNamesByUser = "F9DC59E8-0B62-4A53-A8B2-50F43102D94D";
        public const string Stamper = "0BF023A8-1DAE-494D-9AD4-7A7046922E5B";
        public const string SaveStamper = "9362B462-EC53-436D-9668-1BF5DFDE8CCA";
    }
}
