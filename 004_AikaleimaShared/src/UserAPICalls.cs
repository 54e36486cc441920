/*
 * Identifier strings for user operations: login, fetching one user, saving, and listing user
 * names.
 */
namespace AikaleimaShared {
    public static class UserAPICalls {
        public const string UserLogin = "D5CDDE71-27DF-4882-A188-1FEBCA0FB490";
        public const string User = "38B8D322-57E0-47BB-9C60-F2E365584B27";
        public const string SaveUser = "8D0B6420-5E14-463C-9057-4F0830EE65DF";
        public const string Usernames = "D3A7A812-BF9F-4C69-87D2-46DED6456697";
    }
}
