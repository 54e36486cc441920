/*
 * Identifier strings for stamp category operations: listing names, fetching one, and saving.
 */
namespace AikaleimaShared {
    public static class StampcategoryAPICalls {
        public const string StampcategoryNames = "A1B2C3D4-E5F6-4711-8910-1234567890AB";
        public const string Stampcategory = "12187CBD-3FD3-4CCA-B009-DE52066E6FE6";
        public const string SaveStampcategory = "A3110075-61B9-48A6-ACD5-142BDDD56BAD";
    }
}
