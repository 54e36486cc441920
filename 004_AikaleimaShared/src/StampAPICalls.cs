/*
 * Identifier strings for stamp operations: saving a single stamp, a device's batch or a cache,
 * listing stamps, and marking, restoring or deleting rows already transferred.
 */
namespace AikaleimaShared {
    public static class StampAPICalls {
        public const string SaveStampCache = "A3F1FD26-3523-429E-A168-8C482A5884C7";
        public const string SaveDeviceStamps = "E45539F9-3020-4EA6-AB25-091D1691DB9E";
        public const string SaveStamp = "24DE5977-0465-492C-A6EA-826689B4DD00";
        public const string Stamps = "E3C1F2A4-5678-4B9A-BCDE-F0123456789A";
        public const string MarkTransfered = "920F65DD-93B8-4FDF-AEF0-4FF191097680";
        public const string RestoreTransfered = "1FA5DAE8-2F46-4DC1-A8A4-E743A5E9FEE0";
        public const string DeleteTransfered = "109B2D25-52E8-4440-BD38-558D6A88F8E8";
    }
}
